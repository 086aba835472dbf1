/*
 * Base class for strategies whose locations come from script hooks. It fetches the hooks tied to a
 * script's operation id through the registered data access service and hands subclasses only each
 * hook's key value to interpret.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Data;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal abstract class ScriptHookLookupStrategy : ScriptLookupStrategy
    {
        protected ScriptHookLookupStrategy(Session session) : base(session) { }
        
        protected virtual IEnumerable<long> GetLocationKeys(long scriptID)
        {
            // The hooks are fetched when this method is called. The Select projection to KeyValue
            // is deferred until the caller enumerates it.
            IEnumerable<ScriptHook> hooks = ScriptHookDataAccessRegistry.Instance.GetService()
                .Create(Session.DataSourceName).GetScriptHooksFromUnityOperationID(scriptID);
            return hooks.Select(sh => sh.KeyValue);
        }
    }
}
