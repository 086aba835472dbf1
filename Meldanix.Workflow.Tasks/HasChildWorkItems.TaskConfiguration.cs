/*
 * Holds no settings of its own; both studio conversion hooks only check their arguments and copy
 * nothing, so converting in either direction leaves this object and the passed configuration as
 * they were.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;


namespace Meldanix.Workflow.Tasks
{
    namespace Rules
    {
        namespace HasChildWorkItems
        {
            public class TaskConfiguration
                : TaskConfigurationBase
            {
                #region Constructors

                public TaskConfiguration()
                {
                    //// Don't need to set any defaults
                }

                #endregion Constructors

                #region TaskConfigurationBaseOverrides

                /// <summary>
                /// Only configuration is checked here; ctx is not used, so a null ctx gets through.
                /// </summary>
                protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(configuration, "configuration");
                }

                protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(ctx, "ctx");
                    Guard.VerifyArgumentNotNull(configuration, "configuration");
                }

                #endregion TaskConfigurationBaseOverrides
            }
        }
    }
}
