using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch
{
	/// <summary>
	/// Represents the list of <see cref="ScanQueueDocumentType">Scan Queue Document Types</see> items.
	/// </summary>
	public class ScanQueueDocumentTypeList : Meldanix.Data.Legacy.DataObjectList<Meldanix.Core.Batch.ScanQueueDocumentType>
	{
		/// <summary>
		/// Returns a <see cref="ScanQueueDocumentType"/> that matches the specified search criteria.
		/// </summary>
		/// <param name="sqId">Scan Queue ID your are searching for.</param>
		/// <param name="dtId">Document Type ID your are searching for.</param>
		/// <returns>Returns a <see cref="ScanQueueDocumentType"/> that matches the specified search criteria.  If no matches found, a null reference is returned.</returns>
		public ScanQueueDocumentType FindByScanQueueIDAndDocumentTypeID(long sqId, long dtId)
		{
			// Linear scan that returns the first pair matching both IDs. If duplicates exist,
			// later ones are never returned. Returns null when nothing matches, including on an
			// empty list.
			foreach (ScanQueueDocumentType sqDt in this)
			{
				if (sqDt.ScanQueueID == sqId && sqDt.DocumentTypeID == dtId)
				{
					return sqDt;
				}
			}
			return null;
		}
	}
}
