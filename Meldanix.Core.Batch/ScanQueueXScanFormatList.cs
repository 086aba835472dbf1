namespace Meldanix.Core.Batch
{
	/// <summary>
	/// Represents the list of <see cref="ScanQueueXScanFormat">ScanQueueXScanFormats</see>.
	/// </summary>
	public class ScanQueueXScanFormatList : Meldanix.Data.Legacy.DataObjectList<Meldanix.Core.Batch.ScanQueueXScanFormat>
	{
        /// <summary>
		/// Creates a <see cref="ScanQueueXScanFormatList"/> object.
		/// </summary>
		public ScanQueueXScanFormatList() { }
	}
}
