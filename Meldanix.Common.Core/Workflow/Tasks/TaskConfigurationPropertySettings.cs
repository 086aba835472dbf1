using System;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Optional behaviour of a <see cref="TaskConfigurationProperty"/>: a callback run after its
    /// value changes, and a getter hook that may replace the value read.
    /// </summary>
    public class TaskConfigurationPropertySettings
    {
        /// <summary>
        /// Called with the configuration, the property, the old and the new value after a set
        /// that changed the value.
        /// </summary>
        public Action<TaskConfigurationBase, TaskConfigurationProperty, object, object> ChangedCallback { get; set; }

        /// <summary>
        /// Called with the configuration, the property and the value read (stored or default);
        /// its result is what GetValue returns.
        /// </summary>
        public Func<TaskConfigurationBase, TaskConfigurationProperty, object, object> CoercePropertyGetter { get; set; }
    }
}
