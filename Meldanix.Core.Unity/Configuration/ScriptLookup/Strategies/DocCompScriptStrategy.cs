/*
 * Yields one PrintTemplate location per document composition template that uses the script, keyed
 * by template number and name.
 */
using System.Collections.Generic;


namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class DocCompScriptStrategy : ScriptLookupStrategy
    {
        public DocCompScriptStrategy(Session session) : base(session)
        {}

        public override IEnumerable<Meldanix.Unity.Common.ScriptLookup.ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<FenteLor.dctemplate> templates = GetTemplates(scriptID);
            foreach (FenteLor.dctemplate template in templates)
            {
                yield return new Meldanix.Unity.Common.ScriptLookup.ScriptLocation(Meldanix.Unity.Common.ScriptLookup.LocationType.PrintTemplate, template.dctemplatenum, template.dctemplatename);
            }
        }

        /// <summary>
        /// Virtual so a subclass can return templates directly; this version creates a new
        /// data-access object for the session's data source on each call.
        /// </summary>
        protected virtual IEnumerable<FenteLor.dctemplate> GetTemplates(long scriptID)
        {
            var dataAccess = new Meldanix.Core.Unity.Data.ScriptLookupDataAccess(Session.DataSourceName);
            return dataAccess.GetDocCompTemplatesUsingScript(scriptID);
        }
    }
}
