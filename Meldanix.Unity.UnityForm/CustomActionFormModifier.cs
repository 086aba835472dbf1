/*
 * Modifier whose ApplyChanges only records that it ran, setting an internal flag that nothing here
 * resets.
 */
namespace Meldanix.Unity.UnityForm
{
    public class CustomActionFormModifier : FormModifier
    {
        internal bool ChangesApplied { get; private set; }

        internal CustomActionFormModifier(Application app, Form formInstance) : base(app, formInstance)
        {
        }

        public override void ApplyChanges()
        {
            this.ChangesApplied = true;
        }
    }
}
