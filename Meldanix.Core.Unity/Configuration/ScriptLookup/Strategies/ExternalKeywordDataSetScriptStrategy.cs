using System.Collections.Generic;
using Meldanix.Core.Unity;
using Meldanix.Core.Unity.Data;
using FenteLor;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.ScriptLookup;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class ExternalKeywordDataSetScriptStrategy : ScriptLookupStrategy
    {
        public ExternalKeywordDataSetScriptStrategy(Session session) : base(session) { }

        /// <summary>
        /// Each location names the keyword type of a keyword data set, not the data set itself. Its
        /// id and label come from the type found by keytypenum.
        /// </summary>
        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<keyworddataset> dataSets = GetDataSets(scriptID);
            foreach (keyworddataset dataSet in dataSets)
            {
                // Resolved once per data set with no cache. Two data sets that share a keytypenum
                // therefore produce two locations with the same id and name.
                var keyType = KeywordType.FromID(Session.DataSourceName, dataSet.keytypenum);
                yield return new ScriptLocation(
                    LocationType.ExternalKeywordDataSet, keyType.ID, keyType.NameLocalized);
            }
        }

        protected virtual IEnumerable<keyworddataset> GetDataSets(long scriptID)
        {
            var da = new ScriptLookupDataAccess(Session.DataSourceName);
            return da.GetKeywordDataSetsUsingScript(scriptID);
        }
    }
}
