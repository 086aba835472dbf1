namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse
{
	public enum MessageItemResponseType : long
	{
		/// <summary>
		/// This enum starts at 1, so 0 is not a valid response target.
		/// </summary>
		ActiveContainerItem = 1,
		ContainerItemByName,
		MessageText,

		// Names the callers use; no caller or data shows their numbers, so they take unused ones.
		ContainerMessageItem = 4,
		MessageItem = 5,
	}
	public enum MessageItemResponseValueType : long
	{
		/// <summary>
		/// Unknown = 0 is the value an unset setting reads as.
		/// </summary>
		Unknown,
		Property,
		Constant,

		// Names the callers use; no caller or data shows their numbers, so they take unused ones.
		HardCodedValue = 3,
		PropertyBag = 4,
	}
	public enum MessageItemResponseHeaderType : long
	{
		Unknown,
		StatusCode,
		Header
	}
}
