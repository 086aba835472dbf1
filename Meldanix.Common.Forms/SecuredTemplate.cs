namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A form revision as one user gets it: the fields the user may see and those the user may
    /// edit.
    /// </summary>
    public class SecuredTemplate
    {
        public SecuredTemplate(UnityForm form)
        {
            Form = form;
        }

        public UnityForm Form { get; }

        public SecuredFieldList VisibleFields { get; } = new SecuredFieldList();

        public SecuredFieldList EditableFields { get; } = new SecuredFieldList();

        /// <summary>The template's markup the form is written into.</summary>
        public string Html { get; set; }
    }
}
