/*
 * List of lmlog rows; it holds the unprocessed external access logs read by the external access
 * meter.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.License
{
	public class lmloglist : DataObjectList<lmlog>
	{
	}
}
