using System.Collections.Generic;
using Meldanix.Common.Forms;

namespace Meldanix.Core.UnityAPI
{
    /// <summary>
    /// The arguments for the script that executes upon clicking of the custom action button on a unity form.
    /// </summary>
    public class UnityFormCustomActionArguments : UnityScriptArguments, IUnityScriptArguments<UnityFormCustomActionArguments>
    {
        /// <summary>
        /// This <see cref="UnityForm"/> template.
        /// </summary>
        public UnityForm Template { get; private set; }

        /// <summary>
        /// A collection of editable form field ID's as they have been modified in the form.
        /// </summary>
        public List<string> EditableFields { get; private set; }

        /// <summary>
        /// A collection of visible form field ID's as they have been modified in the form.
        /// </summary>
        public List<string> VisibleFields { get; private set; }

        /// <summary>
        /// The XML instance data for the form before it had been changed.
        /// </summary>
        public string SourceInstanceData { get; private set; }

        /// <summary>
        /// The resulting instance data modifications to the form.
        /// </summary>
        public string FormModifications { get; set; }

        /// <summary>
        /// The construct which will pass the form information to the script.
        /// </summary>
        /// <param name="template">The true <see cref="UnityForm"/> template.</param>
        /// <param name="editableFields">The editable fields.</param>
        /// <param name="visibleFields">The visible fields.</param>
        /// <param name="sourceInstanceData">The source instance data.</param>
        public UnityFormCustomActionArguments( UnityForm template, List<string> editableFields, List<string> visibleFields, string sourceInstanceData )
        {
            // Field lists are stored by reference and not copied.
            Template = template;
            EditableFields = editableFields;
            VisibleFields = visibleFields;
            // Kept as the unchanged baseline; the script reports its changes through
            // FormModifications.
            SourceInstanceData = sourceInstanceData;
        }
    }
}
