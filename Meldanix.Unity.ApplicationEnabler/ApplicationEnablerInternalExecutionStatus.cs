namespace Meldanix.Unity.ApplicationEnabler
{
	/// <summary>
	/// Enumerated list of ApplicationEnablerInternalExecutionStatus values.
	/// </summary>
	internal enum ApplicationEnablerInternalExecutionStatus : long
	{
		/// <summary>This status is typically used to determine if an event should show as completed.</summary>
		Completed = 0,

		/// <summary>This status is typically used communicate whether or not to continue the event script.</summary>
		Continue = 1
	}
}
