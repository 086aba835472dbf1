/*
 * Reads every row of the iheruleset table and returns each one wrapped in an IHERuleSet, using a
 * single query on the injected DatabaseContext.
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
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    public class IHERuleSetDataAccess : IRuleSetDataAccess
    {
        public IHERuleSetDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        public IEnumerable<IHERuleSet> GetAllSets()
        {
            // The rows are copied into a list, so the query has already run when the method
            // returns, and a table with no rows gives an empty list.
            List<IHERuleSet> ruleSets = new List<IHERuleSet>();

            IEnumerable<AggregateDataObject> resultSets =
                _databaseContext.Execute(_getRuleSets);
            foreach (var ado in resultSets)
            {
                iheruleset ruleset = ado.GetDataObject<iheruleset>();
                ruleSets.Add(new IHERuleSet(ruleset));
            }
            return ruleSets;
        }
        #region private fields
        /// <summary>
        /// Has no Where clause, so deleted or disabled sets are returned too; unlike the other
        /// queries, this field is not readonly.
        /// </summary>
        private static IQuery _getRuleSets = Select.From<iheruleset>()
            .EndQuery;

        private readonly DatabaseContext _databaseContext;
        #endregion
    }
}
