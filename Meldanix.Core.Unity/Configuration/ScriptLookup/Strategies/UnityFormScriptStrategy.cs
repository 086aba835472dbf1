/*
 * Reports the form custom actions that use a script, each nested under its form template when that
 * template is at its latest revision. Form templates are looked up by form number and revision
 * through a per-instance cache that also remembers misses. The fetch of custom actions and the
 * repository call are virtual for substitution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using Meldanix.Core.Unity.Data;
using FenteLor;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class UnityFormScriptStrategy : ScriptLookupStrategy
    {
        /// <summary>
        /// Keys have the form "id~revnum" and are compared ordinally. Values may be null for
        /// templates that were not found.
        /// </summary>
        private readonly Dictionary<string, UnityForm> _formTemplates =
            new Dictionary<string, UnityForm>(StringComparer.Ordinal);

        public UnityFormScriptStrategy(Session session) : base(session) { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<ufcustomaction> customActions = GetCustomActions(scriptID);
            foreach (ufcustomaction ca in customActions)
            {
                var actionLocation = new ScriptLocation(LocationType.UnityFormCustomAction, ca.ufcustomactionnum, ca.ufcustomactionname);

                UnityForm formTemplate = GetFormTemplate(ca.ufformnum, ca.formrevnum);
                // Three outcomes: a template at its latest revision wraps the action, a missing
                // template yields the action alone, and a template at an older revision yields
                // nothing. For example, RevisionNum 3 with MaxRevisionNum 5 drops that action from
                // the results.
                if (formTemplate != null && formTemplate.RevisionNum == formTemplate.MaxRevisionNum)
                    yield return new ScriptLocation(LocationType.UnityForm, formTemplate.ID, formTemplate.TitleLocalized, actionLocation);
                else if (formTemplate == null)
                    yield return actionLocation;
            }
        }

        protected virtual IEnumerable<ufcustomaction> GetCustomActions(long scriptID)
        {
            var da = new ScriptLookupDataAccess(Session.DataSourceName);
            // A null result from data access is replaced by an empty sequence, so the foreach
            // above never meets null.
            return da.GetUnityFormCustomActionsUsingScript(scriptID) ?? Enumerable.Empty<ufcustomaction>();
        }

        private UnityForm GetFormTemplate(long id, long revnum)
        {
            // Builds a key such as "12~3" for form 12 at revision 3, so different revisions of the
            // same form are cached separately.
            string key = string.Format("{0}~{1}", id, revnum);

            if (!_formTemplates.TryGetValue(key, out UnityForm form))
            {
                form = GetFormTemplateFromRepo(id, revnum);
                // The indexer stores null results too, so a missing template is fetched only once.
                _formTemplates[key] = form;
            }

            return form;
        }

        protected virtual UnityForm GetFormTemplateFromRepo(long id, long revnum)
        {
            var repo = new FormTemplateRepository(Session);
            return repo.GetFormTemplateByID(id, revnum, true, true);
        }
    }
}
