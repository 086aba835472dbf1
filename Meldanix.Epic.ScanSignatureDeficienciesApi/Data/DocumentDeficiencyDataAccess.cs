/*
 * Reads document deficiency rows from the database named by the data source, filtered by document
 * ID and a set of deficiency types, optionally leaving out listed deficiency numbers. The two
 * queries are built once as static objects. Their parameters are supplied in placeholder order:
 * the document ID, the type list and, for the exclusion query, the exclusion list.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using static Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi.Data
{
    internal class DocumentDeficiencyDataAccess
    {
        private readonly DatabaseContext _dbContext;

        internal DocumentDeficiencyDataAccess(string dataSourceName)
        {
            Meldanix.Common.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            _dbContext = new DatabaseContext(dataSourceName);
        }

        internal IEnumerable<docdeficiency> GetDocumentDeficiencies(long docId, IEnumerable<long> defTypes)
        {
            // The Select is deferred, so rows are mapped to docdeficiency only as the result is
            // enumerated.
            return _dbContext.Execute(_getDocumentDeficienciesOfTypeForDocumentQuery, docId, new InClauseList(defTypes)).Select(r => r.GetDataObject<docdeficiency>());
        }

        internal IEnumerable<docdeficiency> GetDocumentDeficiencies(long docId, IEnumerable<long> defTypes, IEnumerable<long> defsToExclude)
        {
            // With no exclusions, the plain type query is used instead.
            if (!defsToExclude.Any())
            {
                return GetDocumentDeficiencies(docId, defTypes);
            }
            
            List<AggregateDataObject> results = new List<AggregateDataObject>();
            // Exclusion IDs are sent in the slices produced by Slice(512), one query per slice,
            // and each slice's rows are appended to results in turn. The full type list is sent
            // with every query.
            foreach (var batchedDefsToExclude in defsToExclude.Slice(512))
            {
                var batchResults = _dbContext.Execute(_getDocumentDeficienciesOfTypeForDocumentExcludingSpecifiedQuery, docId, new InClauseList(defTypes), new InClauseList(batchedDefsToExclude));
                results.AddRange(batchResults);
            }

            return results.Select(r => r.GetDataObject<docdeficiency>());
        }

        private static readonly IQuery _getDocumentDeficienciesOfTypeForDocumentQuery =
            From<docdeficiency>()
           .Where.Column(docdeficiency.Columns.ITEMNUM).Equals.Value
           .And.Column(docdeficiency.Columns.DFCYTYPE).In.Values
           .EndQuery;

        private static readonly IQuery _getDocumentDeficienciesOfTypeForDocumentExcludingSpecifiedQuery =
            From<docdeficiency>()
           .Where.Column(docdeficiency.Columns.ITEMNUM).Equals.Value
           .And.Column(docdeficiency.Columns.DFCYTYPE).In.Values
           .And.Column(docdeficiency.Columns.DFCYNUM).NotIn.Values
           .EndQuery;
    }
}
