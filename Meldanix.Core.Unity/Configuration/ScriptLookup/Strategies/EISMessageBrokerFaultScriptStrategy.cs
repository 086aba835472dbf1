/*
 * Yields one EISMessageBrokerProjectPage location per message broker project whose on-fault script
 * is the given script, keyed by project number and name.
 */
using System.Collections.Generic;
using FenteLor;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class EISMessageBrokerFaultScriptStrategy : ScriptLookupStrategy
    {
        public EISMessageBrokerFaultScriptStrategy(Session session) : base(session)
        {}

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<eismbmsgproject> projects = GetProjects(scriptID);
            foreach (eismbmsgproject project in projects)
            {
                yield return new ScriptLocation(LocationType.EISMessageBrokerProjectPage, project.eismsgprojectnum, project.eismsgprojectname);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply projects; this version opens a new data-access object
        /// on the session's data source for each call.
        /// </summary>
        protected virtual IEnumerable<eismbmsgproject> GetProjects(long scriptID)
        {
            var dataAccess = new Meldanix.Core.Unity.Data.ScriptLookupDataAccess(Session.DataSourceName);
            return dataAccess.GetEISMessageBrokerProjectsUsingOnFaultScript(scriptID);
        }
    }
}
