using Meldanix.Workflow.Configuration;

namespace Meldanix.Workflow.Tasks.Actions.SetThisItemKWToRelItemKW
{
    /// <summary>
    /// Serialization manager for the task configuration
    /// </summary>
    public class TaskConfiguration : SetKWsBetweenThisItemAndRelatedItemConfigurationBase
    {
        #region Constructors
        /// <summary>
        /// Creates a new serialization manager for this task configuration.
        /// </summary>
        public TaskConfiguration()
            : base()
        {
        }
        #endregion
    }
}
