/*
 * Lists each EIS operation that uses the given script as a single EISTweakScript location, with no
 * parent chain and no caching. The operation query is virtual, and because this is an iterator it
 * runs only once the result is enumerated.
 */
using System.Collections.Generic;
using Meldanix.Core.Unity.Data;
using FenteLor;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class EISScriptStrategy : ScriptLookupStrategy
    {
        public EISScriptStrategy(Session session) : base(session) { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<eisgwoperation> operations = GetOperations(scriptID);
            foreach (eisgwoperation operation in operations)
            {
                // One location per returned operation, in the order the data access layer gives
                // them, with no removal of duplicates.
                yield return new ScriptLocation(
                    LocationType.EISTweakScript, operation.eisgwoperationnum, operation.weboperationname);
            }
        }

        protected virtual IEnumerable<eisgwoperation> GetOperations(long scriptID)
        {
            var da = new ScriptLookupDataAccess(Session.DataSourceName);
            return da.GetEISOperationsUsingScript(scriptID);
        }
    }
}
