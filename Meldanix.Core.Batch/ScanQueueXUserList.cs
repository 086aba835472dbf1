using Meldanix;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch
{
	/// <summary>
	/// Represents a list of <see cref="ScanQueueXUser">ScanQueue x User records</see>.
	/// </summary>
	public class ScanQueueXUserList : Meldanix.Data.Legacy.DataObjectList<Meldanix.Core.Batch.ScanQueueXUser>
	{
        /// <summary>
		/// Finds the record that matches the provided <paramref name="userID"/> and <paramref name="scanQueueID"/>.
		/// </summary>
		/// <param name="userID">
		/// User ID to match against.
		/// </param>
		/// <param name="scanQueueID">
		/// Scan queue ID to match against
		/// </param>
		/// <returns>
		/// A <see cref="ScanQueueXUser"/> record that matches the provided search parameters.
		/// </returns>
		/// <remarks>
		/// If no match is found, this method returns a null reference.
		/// </remarks>
		public ScanQueueXUser FindByUserIDAndScanQueueID(long userID, long scanQueueID)
		{
			// The first row matching both the queue ID and the user ID wins. Matching on ID alone
			// would return any user's row for the queue.
			foreach (ScanQueueXUser sqXu in this)
			{
				if ((sqXu.ID == scanQueueID) && (sqXu.UserID == userID))
				{
					return sqXu;
				}
			}

			return null;
		}
	}
}
