/*
 * Base for every lookup strategy: it keeps the Session given at construction and requires each
 * subclass to turn a script ID into the locations that use it.
 */
using System.Collections.Generic;


namespace Meldanix.Core.Unity.Configuration.ScriptLookup
{
    internal abstract class ScriptLookupStrategy
    {
        private readonly Session _session;

        public abstract IEnumerable<Meldanix.Unity.Common.ScriptLookup.ScriptLocation> GetScriptLocations(long scriptID);

        protected ScriptLookupStrategy(Session session)
        {
            _session = session;
        }

        protected Session Session => _session;
    }


}
