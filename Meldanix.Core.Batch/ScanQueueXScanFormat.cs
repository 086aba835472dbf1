namespace Meldanix.Core.Batch
{
	/// <summary>
	/// Represents a scan queue to scan format association record.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Meldanix.StyleCop.CSharp.DocumentationRules", "SA1649:Documentation file must match first type", Justification = "Partial class.")]
	public class ScanQueueXScanFormat : Meldanix.Common.Core.Scanning.ScanQueueXScanFormatBase
    {
        /// <summary>
        /// Creates a ScanQueueXScanFormat object.
        /// </summary>
        public ScanQueueXScanFormat() { }
	}
}
