using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Configuration
{
    /// <summary>
    /// Context interface that provides the raw output of a configuration operation, <see cref="ITaskConfiguration"/>
    /// along with commonly used utilities required during a configuration operation
    /// </summary>
    public interface ITaskConfigurationSerializationContext
    {
        /// <summary>
        /// Provides utilities that can be used to convert between DatabaseIds for an Item and its representative ItemID type
        /// </summary>
        IStudioTaskConversionItemIdUtils ItemID { get; }

        /// <summary>
        /// When called, creates a new task configuration that can be used to populate a task's configuration
        /// </summary>
        /// <returns>An instance of ITaskConfiguration</returns>
        ITaskConfiguration CreateTaskConfiguration();

        /// <summary>
        /// When called, merges the values of separately configured tasks into a single task configuration.<br/>
        /// This is generally used in logic where a single task configuration is required, but a userId or UserGroupId was not explicitly provided
        /// </summary>
        /// <param name="mergeConfigList">tasks that have been configured separately, and need to be merged into a single TaskConfiguration</param>
        /// <param name="mergeIntoConfig">the target TaskConfiguration that represents the merged configuration</param>
        void MergeMultipleIntoSingle(IEnumerable<ITaskConfiguration> mergeConfigList, ITaskConfiguration mergeIntoConfig);

        /// <summary>
        /// When called, consumes a single task configuration and splits it across multiple TaskConfigurations.<br/>
        /// This is used primarily in legacy conversion logic where the user requested a relative or relative-inverse as part of a task configuration
        /// </summary>
        /// <param name="splitFromConfig">TaskConfiguration that will be split across multiple TaskConfiguration instances</param>
        /// <param name="fnCreateInitialTaskConfig">A factory method that can be used to create the initial TaskConfiguration that will be returned</param>
        /// <returns>A series of TaskConfiguration</returns>
        IEnumerable<ITaskConfiguration> SplitSingleIntoMultiple(ITaskConfiguration splitFromConfig, System.Func<ITaskConfiguration> fnCreateInitialTaskConfig);
    }
}
