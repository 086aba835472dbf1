using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow
{
    /// <summary>
    /// Options for controlling how task configurations are loaded.
    /// </summary>
    public class GetTaskConfigurationOptions
    {
        /// <summary>
        /// Gets a new GetTaskConfigurationOptions instance with default settings.
        /// </summary>
        public static GetTaskConfigurationOptions Default { get; } = new GetTaskConfigurationOptions();

        public GetTaskConfigurationOptions()
        {
            // The default is to throw, so the options overload matches the overload without
            // options unless the caller opts out.
            ThrowOnTaskLoadFailure = true;
        }

        /// <summary>
        /// True to throw a <see cref="TaskConfigurationException"/>
        /// if the task cannot be loaded, false to return null.
        /// </summary>
        /// <value><c>true</c> if [throw on task load failure]; otherwise, <c>false</c>.</value>
        public bool ThrowOnTaskLoadFailure { get; set; }
    }
}
