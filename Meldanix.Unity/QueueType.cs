namespace Meldanix.Unity
{
	/// <summary>Enumeration of possible print queue types.</summary>
	public enum QueueType : long
	{
		/// <summary>The type of the queue that is not shared with other users.</summary>
		LocalPrintQueue,
		/// <summary>The type of the queue that is actually a shared network queue.</summary>
		NetworkPrintQueue,
	}
}
