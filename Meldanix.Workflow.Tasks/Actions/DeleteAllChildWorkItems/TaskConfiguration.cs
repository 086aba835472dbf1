/*
 * Configuration with no settings of its own. Both studio conversions only check their arguments
 * and move no values, and reading and writing are left to the base class.
 */
namespace Meldanix.Workflow.Tasks.Actions.DeleteAllChildWorkItems
{
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Shared;

    public class TaskConfiguration : TaskConfigurationBase
    {
        public TaskConfiguration()
        {
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            // Both arguments are checked, so a null context throws even though no value is
            // converted.
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        }
    }
}
