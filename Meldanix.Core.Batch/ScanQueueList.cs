namespace Meldanix.Core.Batch
{
	/// <summary>
	/// Represents the list of <see cref="ScanQueue">Scan Queues</see>.
	/// </summary>
	public class ScanQueueList : Meldanix.Data.Legacy.DataObjectList<Meldanix.Core.Batch.ScanQueue>
	{
		/// <summary>
		/// Gets a list of scan queues that are enabled for disconnected scanning.
		/// This list is a straight copy of this list, except that it removes the scan queues that aren't available for disconnecting.
		/// </summary>
		public ScanQueueList DisconnectedScanQueues
		{
			get
			{
				// Builds a new list rather than filtering in place, so this list keeps its queues
				// that are excluded from disconnected scanning.
				ScanQueueList list = new ScanQueueList();
				foreach (ScanQueue sq in this)
				{
					if (!sq.ExcludeDisconnectedScanning)
					{
						list.Add(sq);
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Creates a shallow copy of this list.
		/// </summary>
		/// <returns>Returns a shallow copy of this <see cref="ScanQueueList"/>.</returns>
		public ScanQueueList ShallowCopy()
		{
			// Clone gives the copy its own item store holding the same scan queues, so adding or
			// removing queues on either list does not affect the other.
			return (ScanQueueList)this.Clone();
		}
	}
}
