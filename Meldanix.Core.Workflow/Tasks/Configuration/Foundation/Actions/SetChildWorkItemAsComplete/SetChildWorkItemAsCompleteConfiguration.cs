namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetChildWorkItemAsComplete
{
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using TaskConfigurationBase = Meldanix.Common.Core.Workflow.Tasks.TaskConfigurationBase;
using Meldanix.Localization;

/// <summary>
/// Configuration for the Set Child Work/Confirmation Item as Complete Task Type
/// </summary>
public class SetChildWorkItemAsCompleteConfiguration : TaskConfigurationBase
{
	private readonly ITaskConfiguration _configuration;

	/// <summary>
	/// Initializes a new instance of the <see cref="SetChildWorkItemAsCompleteConfiguration"/> class based on an existing TaskConfiguration
	/// </summary>
	/// <param name="configuration">Task Configuration</param>
	public SetChildWorkItemAsCompleteConfiguration(ITaskConfiguration configuration)
		: base(configuration)
	{
		this._configuration = configuration;
	}

	/// <summary>
	/// Drop down type
	/// </summary>
	public enum CompleteTypeEnum : long
	{
		CurrentItem = 0,
		CurrentItemAndAllPeers = 1,
	}

	/// <summary>
	/// The property is registered under the name of CompleteType with CurrentItem as its default,
	/// and that default is returned when nothing is stored.
	/// </summary>
	public static readonly TaskConfigurationProperty CompleteTypeProperty = TaskConfigurationProperty.Register(nameof(CompleteType), typeof(CompleteTypeEnum), typeof(SetChildWorkItemAsCompleteConfiguration), CompleteTypeEnum.CurrentItem);

	/// <summary>
	/// The complete type drop down type.
	/// </summary>
	public CompleteTypeEnum CompleteType
	{
		get => (CompleteTypeEnum)this.GetValue(CompleteTypeProperty);
		set => this.SetValue(CompleteTypeProperty, value);
	}
}
}
