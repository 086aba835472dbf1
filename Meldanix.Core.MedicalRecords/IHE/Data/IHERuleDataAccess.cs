/*
 * Loads every IHE rule whose IsDeleted flag is clear and groups the rules by community ID, so
 * callers can find a community's rules with one dictionary lookup.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    internal class IHERuleDataAccess : IRuleDataAccess
    {
        public IHERuleDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }
        public IDictionary<long, IEnumerable<IRule>> GetRules()
        {
            // Deleted rules are filtered out in the query through the flags column, not in memory.
            var result =_databaseContext.Execute(_getEnabledRules);
            ICollection<IRule> rulesFinal = new Collection<IRule>();
            foreach (var ado in result)
            {
                rulesFinal.Add(new IHERule(ado.GetDataObject<iherule>()));
            }

            // Only communities that have at least one rule get a key, so callers must handle a
            // missing key. Each value is a lazy projection over its group.
            return rulesFinal.GroupBy(r => r.CommunityID)
                .ToDictionary(grp => grp.Key, grp => grp.Select(r => r));
        }

        #region private fields
        private static readonly IQuery _getEnabledRules = Select.From<iherule>()
            .Where.Column(iherule.Columns.FLAGS).FlagNotSet.ConstantValue(IHERuleFlags.IsDeleted)
            .EndQuery;
        
        #endregion
        private readonly DatabaseContext _databaseContext;
    }
}
