using System;
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The configuration service of a task type: the type of its configuration, its defaults and
    /// its configuration pages.
    /// </summary>
    public interface ITaskTypeConfigurationService
    {
        /// <summary>Gets the type of the task type's configuration class.</summary>
        Type ConfigurationType { get; }

        /// <summary>Creates an object of the module that owns the task type.</summary>
        T Create<T>() where T : class;

        /// <summary>Sets the default configuration of a new task of this type.</summary>
        void SetDefaultConfiguration(ConfigurationArgs args);

        /// <summary>Gets the pages that edit the configuration.</summary>
        IEnumerable<ITaskTypeConfigurationPage> GetPages(ConfigurationArgs args);
    }
}
