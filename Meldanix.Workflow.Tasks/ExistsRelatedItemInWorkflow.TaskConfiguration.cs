using Meldanix.Workflow.Configuration;

namespace Meldanix.Workflow.Tasks
{
    namespace Rules
    {
        namespace ExistsRelatedItemInWorkflow
        {
            /// <summary>
            /// Task manager configuration for ExistsRelatedItemInWorkflow.
            /// This task is a rules engine task that overrides no 
            /// task manager configuration items. 
            /// </summary>
            public class TaskConfiguration
                : TaskConfigurationBase
            {
                #region Constructors

                /// <summary>
                /// Creates a new instance of 
                /// ExistsRelatedItemInWorkflow.TaskConfiguration.
                /// </summary>
                public TaskConfiguration()
                {
                }

                #endregion Constructors
            }
        }
    }
}
