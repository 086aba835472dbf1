/*
 * Typed list of PrintJob objects, as returned by GetPrintJobs.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
	public class PrintJobList : DataObjectList<PrintJob>
	{
	}
}
