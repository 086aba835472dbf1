/*
 * Typed list of PrintFormat objects, as returned by GetPrintFormats.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
	public class PrintFormatList : DataObjectList<PrintFormat>
	{
	}
}
