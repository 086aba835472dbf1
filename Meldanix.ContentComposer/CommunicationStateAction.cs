namespace Meldanix.ContentComposer
{
	/// <summary>
	/// The change of state a request to a communication's state asks for.
	/// </summary>
	public enum CommunicationStateAction
	{
		open,
		start,
		close,
	}
}
