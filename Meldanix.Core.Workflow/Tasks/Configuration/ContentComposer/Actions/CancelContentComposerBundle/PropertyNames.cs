/*
 * Adds the bundle ID property key to the key names inherited from PropertyNamesBase.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.CancelContentComposerBundle
{
    public abstract class PropertyNames : PropertyNamesBase
    {
        protected PropertyNames()
        {

        }

        public static readonly string BundleIdPropertyName = "BundleIdPropertyName";
    }
}
