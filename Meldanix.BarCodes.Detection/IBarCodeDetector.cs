using System.Collections.Generic;
using System.IO;

namespace Meldanix.BarCodes.Detection
{
	/// <summary>
	/// Detection capabilities for barcodes on a scanned image.
	/// </summary>
	public interface IBarCodeDetector
	{
		/// <summary>
		/// Finds barcodes on the image in the given stream, using settings to determine what will be found.
		/// </summary>
		/// <param name="imageStream">A stream for a support (TIFF/PNG/JPEG) image file.</param>
		/// <param name="settings">The settings to be used by the detector.</param>
		/// <returns>A collection of found bar codes (empty if none are found)</returns>
		ICollection<BarCode> FindBarCodes(Stream imageStream, BarCodeDetectorSettings settings);
	}
}
