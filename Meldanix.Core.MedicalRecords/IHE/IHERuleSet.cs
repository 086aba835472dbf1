/*
 * Wraps an iheruleset row as a read-only object exposing its number and name, and offers static
 * lookups that fetch every rule set through the data-access root. GetAllSets hands a loader to
 * CoreUtility.GetDatasourceCollection along with the session's data source name and
 * CacheKey.IHERuleSet. GetAllSetIDs and GetRuleSet both go through GetAllSets, so all three work
 * from the same collection.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.MedicalRecords.IHE.Data;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.IHE
{
    public class IHERuleSet
    {
        public IHERuleSet( iheruleset set )
        {
            RuleSet = set;
        }

        internal iheruleset RuleSet
        {
            get;
        }

        public Int64 ID => RuleSet.iherulesetnum;

        public String Name => RuleSet.iherulesetname;

        public static IEnumerable<Int64> GetAllSetIDs( IDataAccessRoot root )
        {
            return GetAllSets( root ).Select( ruleSet => ruleSet.ID );
        }

        public static IEnumerable<IHERuleSet> GetAllSets( IDataAccessRoot root )
        {
            CacheKey cacheKey = CacheKey.IHERuleSet;
            var datasourceName = root.Session.DataSourceName;

            // The loader ignores its dsn argument and always reads through the root captured at
            // this call.
            var allSetsFunct =
                new DatasourceLoader<IEnumerable<IHERuleSet>>( ( dsn ) => root.RuleSetDataAccess.GetAllSets() );

            var result = CoreUtility.GetDatasourceCollection( datasourceName,
                                                              allSetsFunct,
                                                              cacheKey );

            return result;
        }

        public static IHERuleSet GetRuleSet( IDataAccessRoot root,
                                             Int64 ID )
        {
            // Returns null when no set has this ID; if IDs repeat, the first match wins.
            return GetAllSets( root ).FirstOrDefault( r => r.ID == ID );
        }
    }
}
