/*
 * Passes a form template, its editable and visible field names and the form's instance data to a
 * form custom action script. It keeps the modifications the script returns as a string, and copies
 * them only when the script set "FormModifications".
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.UnityForm;

namespace Meldanix.Unity.Scripts.Engine.Core.Core
{
    public class UnityFormCustomActionScriptDescriptor : CoreScriptDescriptor
    {
        public Meldanix.Common.Forms.UnityForm Template { get; set; }
        public List<string> EditableFields { get; set; }
        public List<string> VisibleFields { get; set; }
        public string SourceInstanceData { get; set; }

        /// <summary>
        /// Null until a run returns modifications. A later SetResults without that result keeps the
        /// earlier value.
        /// </summary>
        public string FormModifications { get; private set; }

        public override string EventExecutorName
        {
            get { return EventExecutorNames.IUnityFormCustomActionEventScript; }
        }

        public UnityFormCustomActionScriptDescriptor(Session session) : base(session)
        {
        }

        public override void GetParameters(IGetParametersCollection parameters)
        {
            base.GetParameters(parameters);

            parameters.SetParameter<List<string>>("EditableFields", EditableFields);
            // SourceInstanceData is sent under the name "FormInstanceData"; the other parameter
            // names match their properties.
            parameters.SetParameter<string>("FormInstanceData", SourceInstanceData);
            parameters.SetParameter<Meldanix.Common.Forms.UnityForm>("Template", Template);
            parameters.SetParameter<List<string>>("VisibleFields", VisibleFields);
        }

        public override void SetResults(ISetResultsCollection results)
        {
            base.SetResults(results);

            string formModifications;
            if (results.TryGetResult<string>("FormModifications", out formModifications))
            {
                FormModifications = formModifications;
            }
        }

        public override string GetIdentityString()
        {
            // If the script does not have a template set, return a string to prevent a null reference.
            if (Template == null)
                return "Null Template";

            // Identifies the form by template ID and revision number, for example "Template ID:
            // 7\nRevision Num: 2".
            return string.Format("Template ID: {0}\nRevision Num: {1}", Template.ID, Template.RevisionNum);
        }
    }
}
