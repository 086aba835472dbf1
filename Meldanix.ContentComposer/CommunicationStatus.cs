namespace Meldanix.ContentComposer
{
	/// <summary>
	/// The state a communication is closed with; the server receives the number.
	/// </summary>
	public enum CommunicationStatus
	{
		Completed = 0,
		FinishedOkay = 1,
		UserAbort = 2,
		Aborted = 3,
		Cancelled = 4,
	}
}
