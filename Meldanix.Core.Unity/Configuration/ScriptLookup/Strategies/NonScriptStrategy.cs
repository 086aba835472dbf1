/*
 * Strategy for ids that have no script locations: it returns an empty sequence for any id and
 * never touches the data source.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class NonScriptStrategy : ScriptLookupStrategy
    {
        public NonScriptStrategy(Session session) : base(session) { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            return Enumerable.Empty<ScriptLocation>();
        }
    }
}
