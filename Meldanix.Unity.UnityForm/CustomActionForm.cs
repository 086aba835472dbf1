/*
 * Form whose field list and template are supplied at construction; it populates no data itself and
 * hands out the single modifier created in its constructor.
 */
namespace Meldanix.Unity.UnityForm
{
    public class CustomActionForm : Form
    {
        private readonly CustomActionFormModifier _modifier;

        public NestedTableItem ActiveNestedTableItem { get; internal set; }

        public RepeaterItem ActiveRepeaterItem { get; internal set; }

        internal CustomActionForm(
            Application application,
            FieldList allFields,
            FormTemplate formTemplate) : base(application, null)
        {
            this.AllFields = allFields;
            this.FormTemplate = formTemplate;
            _modifier = new CustomActionFormModifier(application, this);
        }

        public override FormModifier CreateUnityFormModifier()
        {
            // Returning the stored instance keeps the ChangesApplied flag, set by that modifier's
            // ApplyChanges, readable afterwards.
            return _modifier;
        }

        protected override void PopulateFormData()
        {
        }
    }
}
