namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse
{
	public enum MessageItemResponseType : long
	{
		/// <summary>
		/// This enum starts at 1, so 0 is not a valid response target.
		/// </summary>
		ActiveContainerItem = 1,
		ContainerItemByName,
		MessageText
	}
	public enum MessageItemResponseValueType : long
	{
		/// <summary>
		/// Unknown = 0 is the value an unset setting reads as.
		/// </summary>
		Unknown,
		Property,
		Constant
	}
	public enum MessageItemResponseHeaderType : long
	{
		Unknown,
		StatusCode,
		Header
	}
}
