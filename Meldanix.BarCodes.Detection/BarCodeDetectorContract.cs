/*
 * Implements IBarCodeDetector explicitly on an abstract class whose FindBarCodes ignores both
 * arguments and returns null.
 */
using System.Collections.Generic;
using System.IO;

namespace Meldanix.BarCodes.Detection
{
	internal abstract class BarCodeDetectorContract : IBarCodeDetector
	{
		ICollection<BarCode> IBarCodeDetector.FindBarCodes(Stream imageStream, BarCodeDetectorSettings settings)
		{
			return null;
		}
	}
}
