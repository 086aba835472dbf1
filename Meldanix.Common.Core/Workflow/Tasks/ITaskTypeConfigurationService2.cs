using System.Threading.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The configuration service with property bag support, asynchronous defaults and a hook
    /// before the configuration is saved to the database.
    /// </summary>
    public interface ITaskTypeConfigurationService2 : ITaskTypeConfigurationService
    {
        /// <summary>Gets a value indicating whether the task type reads and writes property bags.</summary>
        bool SupportsPropertyBags { get; }

        /// <summary>Sets the default configuration of a new task of this type.</summary>
        Task SetDefaultConfigurationAsync(ConfigurationArgs args);

        /// <summary>
        /// Called before the configuration is saved; returns true when it changed the configuration.
        /// </summary>
        bool OnPreDatabaseSaveConfiguration(PreDatabaseSaveConfigurationArgs args);
    }
}
