/*
 * Exposes blob storage to reporting code by passing each call unchanged to the static
 * BlobAccess<T> for the same data object type.
 */
using System.IO;
using Meldanix.Data;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	public class CoreAbsBlobAccess : ICoreAbsBlobAccess
	{
		public void DeleteBlob<T>(string dataSourceName, long obblobnum) where T : DataObject, new()
		{
			BlobAccess<T>.DeleteBlob(dataSourceName, obblobnum);
		}

		/// <summary>
		/// The blob number returned here is the obblobnum that ReadBlob, UpdateBlob and DeleteBlob
		/// later take to find the same blob.
		/// </summary>
		public long InsertBlob<T>(string dataSourceName, Stream stream) where T: DataObject, new()
		{
			return BlobAccess<T>.InsertBlob(dataSourceName, stream);
		}

		public Stream ReadBlob<T>(string dataSourceName, long obblobnum) where T : DataObject, new()
		{
			return BlobAccess<T>.ReadBlob(dataSourceName, obblobnum);
		}

		public void UpdateBlob<T>(string dataSourceName, Stream stream, long obblobnum) where T: DataObject, new()
		{
			BlobAccess<T>.UpdateBlob(dataSourceName, stream, obblobnum);
		}
	}
}
