namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Contains UPOP action generators for a Unity WorkView Form Template.
    /// </summary>
    public class FormTemplateUpopActions
    {
        private readonly Meldanix.Unity.UnityForm.FormTemplate _template;

        internal FormTemplateUpopActions(Meldanix.Unity.UnityForm.FormTemplate template)
        {
            _template = template;
        }

        /// <summary>
        /// Creates and returns a new OOTB
        /// <see cref="CreateNewUnityFormGenerator"/>
        /// based upon the current object.
        /// </summary>
        public CreateNewUnityFormGenerator CreateNewUnityFormGenerator()
        {
            // The Unity Form template ID is the template's own ID.
            return new CreateNewUnityFormGenerator
            {
                TemplateID = _template.ID
            };
        }
    }
}
