namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Contains UPOP action generators for a Unity EForm template.
    /// </summary>
    public class EFormTemplateUpopActions
    {
        private readonly EFormTemplate _template;

        internal EFormTemplateUpopActions(EFormTemplate template)
        {
            _template = template;
        }

        /// <summary>
        /// Creates and returns a new OOTB
        /// <see cref="CreateNewEFormGenerator"/>
        /// based upon the current object.
        /// </summary>
        public CreateNewEFormGenerator CreateNewEFormGenerator()
        {
            // The EForm template ID is the template's document type ID.
            return new CreateNewEFormGenerator
            {
                TemplateID = _template.DocumentTypeID
            };
        }
    }
}
