/*
 * Finds user commands whose client script runs the given script and yields one UserCommandPage
 * location per command, keyed by command ID and display name.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Core.UserCommands;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class ClientScriptStrategy : ScriptLookupStrategy
    {
        public ClientScriptStrategy(Session session) : base(session)
        { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<ClientScriptCommandDisplayInfo> matchingScripts = GetClientScripts(scriptID);
            foreach (ClientScriptCommandDisplayInfo clientScript in matchingScripts)
            {
                yield return new ScriptLocation(LocationType.UserCommandPage, clientScript.ID, clientScript.DisplayName);
            }
        }

        /// <summary>
        /// Loads every client script command for the session and filters in memory on
        /// ScriptedOperationID; the Where is deferred, so the filter runs as the outer loop
        /// enumerates.
        /// </summary>
        protected virtual IEnumerable<ClientScriptCommandDisplayInfo> GetClientScripts(long scriptID)
        {
            return UserCommandDisplayInfo.GetAllClientScriptCommands(Session).Where((ClientScriptCommandDisplayInfo cs) => cs.ScriptedOperationID == scriptID);
        }
    }
}
