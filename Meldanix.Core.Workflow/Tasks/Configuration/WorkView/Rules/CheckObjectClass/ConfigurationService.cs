namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckObjectClass
{
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Core.Workflow.Tasks;
	using Meldanix.WorkView;
	using Meldanix.Workflow.Tasks;

	/// <summary>
	/// Configuration service for WorkView rule "CheckObjectClass".
	/// </summary>
	internal class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationService"/> class.
		/// </summary>
		/// <param name="module">The configuration module.</param>
		/// <param name="taskTypeService">The <see cref="ITaskTypeService"/> used to construct the
		/// configurations that this service works with.</param>
		public ConfigurationService(
			ConfigurationModule module,
			ITaskTypeService taskTypeService)
				: base(module, taskTypeService) {
		}

		/// <summary>
		/// Gets a value indicating whether this service supports property bags.
		/// </summary>
		/// <value>
		/// <c>true</c> if this service supports property bags; otherwise, <c>false</c>.
		/// </value>
		public override bool SupportsPropertyBags {
			get {
				// The configuration may be kept as a property bag, which is how the other services
				// read their keys by name.
				return true;
			}
		}
	}
}
