/*
 * Loads every coded value map joined to its rule and turns each row into an IHECodedValueMap that
 * carries the rule's community number. The community is not stored on the map row itself, which is
 * why the join to iherule is needed.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    /// <inheritdoc />
    internal sealed class IHECodedValueMapDataAccess : ICodedValueMapDataAccess
    {
        /// <summary>
        /// The inner join drops any map whose rule number has no iherule row, so such maps never
        /// reach callers.
        /// </summary>
        private static readonly IQuery _selectAllWithCommunity = Select
            .Columns(ihecodedvaluemap.Columns.IHERULENUM, ihecodedvaluemap.Columns.IHECODEDVALUENUM, ihecodedvaluemap.Columns.IHEMAPPEDVALUE, iherule.Columns.All)
            .From<ihecodedvaluemap>()
            .InnerJoin<iherule>().On
            .Column(iherule.Columns.IHERULENUM).Equals.Column(ihecodedvaluemap.Columns.IHERULENUM)
            .EndQuery;

        /// <summary>
        /// This context is the only instance state.
        /// </summary>
        private readonly DatabaseContext _databaseContext;

        /// <summary>Initializes a new instance of the <see cref="IHECodedValueMapDataAccess" /> class.</summary>
        public IHECodedValueMapDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        /// <inheritdoc />
        public IEnumerable<ICodedValueMap> GetAllCodedValueMaps()
        {
            // The result is read once by the loop below, which copies every row into the
            // collection.
            IEnumerable<AggregateDataObject> dbResults =
                _databaseContext.Execute(_selectAllWithCommunity);

            // The collection is filled eagerly and is empty, never null, when no maps exist.
            ICollection<ICodedValueMap> result = new Collection<ICodedValueMap>();
            foreach (AggregateDataObject dbResult in dbResults)
            {
                var codedValueMap = dbResult.GetDataObject<ihecodedvaluemap>();
                var rule = dbResult.GetDataObject<iherule>();

                // The rule, coded value and mapped value come from the map row and the community
                // comes from the joined rule. For example, a map with rule 3 and coded value 12
                // whose rule 3 belongs to community 5 becomes (3, 12, 5, mapped value).
                result.Add(new IHECodedValueMap(codedValueMap.iherulenum, codedValueMap.ihecodedvaluenum, rule.ihecommunitynum, codedValueMap.ihemappedvalue));
            }
            return result;
        }
    }
}
