/*
 * Reads every row of the rmclassdoctype table from a named data source and turns each into a
 * ClassDocType that carries the data source name and the shared document type provider. The select
 * query is built once in the constructor and reused on each call, while each call opens a new
 * database context, so results reflect the table at the time of the call.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class ClassDocTypeDataAccess : DataAccessBase, IClassDocTypeDataAccess
    {
        private readonly Meldanix.Providers.IDocumentTypeProvider _docTypeProvider;
        private IQuery _getAllClassDocTypes;

        public ClassDocTypeDataAccess(
            Meldanix.Providers.IDocumentTypeProvider docTypeProvider
        ) : base()
        {
            _getAllClassDocTypes = Select
                .Columns(rmclassdoctype.Columns.All)
                .From<rmclassdoctype>()
                .OrderAscendingBy.Column(rmclassdoctype.Columns.SEQUENCEID)
                .EndQuery;
            Guard.VerifyArgumentNotNull(docTypeProvider, "docTypeProvider");
            _docTypeProvider = docTypeProvider;
        }

        public ICoreObjectList<IClassDocType> GetClassDocTypes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            var docTypes = new CoreObjectList<IClassDocType>();
            // Rows come back in ascending SEQUENCEID order, so the list keeps that order; an empty
            // table yields an empty list rather than null.
            var queryResults = GetNewDatabaseContext(dataSourceName).Execute(_getAllClassDocTypes);
            foreach (var aggregateDataObject in queryResults)
            {
                var dataObject = aggregateDataObject.GetDataObject<rmclassdoctype>();
                var docTypeData = new ClassDocType(dataSourceName, dataObject, _docTypeProvider);
                docTypes.Add(docTypeData);
            }
            return docTypes;
        }
    }
}
