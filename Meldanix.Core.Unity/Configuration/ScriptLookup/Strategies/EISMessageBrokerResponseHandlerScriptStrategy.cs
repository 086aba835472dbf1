/*
 * Finds the workflow rules that use a given message broker response handler script and turns each
 * into a location. A rule appears nested under its lifecycle when its scope resolves to one, and
 * alone when it does not. GetScriptLocations is an iterator, so GetRules runs only once the result
 * is enumerated. Lifecycle lookups go through a per-instance cache, so rules that share a scope
 * reach the data access layer once. Both lookups are virtual, so a subclass can replace the data
 * source.
 */
using System.Collections.Generic;
using Meldanix.Core.Unity.Data;
using FenteLor;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class EISMessageBrokerResponseHandlerScriptStrategy : ScriptLookupStrategy
    {
        /// <summary>
        /// Keyed by rule scope. Only lifecycles that were found are stored, so a scope with no
        /// lifecycle is queried again for every rule that carries it.
        /// </summary>
        private readonly Dictionary<long, lifecycle> _lifecycles
            = new Dictionary<long, lifecycle>();

        public EISMessageBrokerResponseHandlerScriptStrategy(Session session) : base(session) { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<ruletable> rules = GetRules(scriptID);
            foreach (ruletable rule in rules)
            {
                // Built first because it becomes the child of the lifecycle location when a
                // lifecycle exists.
                var ruleLocation = new ScriptLocation(LocationType.Rule, rule.rulenum, rule.rulename);

                lifecycle lifecycle = GetLifecycle(rule.scope);
                if (lifecycle == null) yield return ruleLocation;
                else yield return new ScriptLocation(LocationType.Lifecycle, lifecycle.lcnum, lifecycle.lifecyclename, ruleLocation);
            }
        }

        protected virtual IEnumerable<ruletable> GetRules(long scriptID)
        {
            var da = new ScriptLookupDataAccess(Session.DataSourceName);
            return da.GetWFRulesUsingEISMbResponseHandlerScript(scriptID);
        }

        protected virtual lifecycle GetLifecycle(long id)
        {
            var da = new ScriptLookupDataAccess(Session.DataSourceName);
            // Add below cannot meet an existing key, because it runs only after this lookup has
            // missed.
            if (!_lifecycles.TryGetValue(id, out lifecycle lifecycle))
            {
                lifecycle = da.GetLifecycle(id);
                if (lifecycle != null)
                {
                    _lifecycles.Add(id, lifecycle);
                }
            }

            return lifecycle;
        }
    }
}
