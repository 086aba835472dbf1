using System.Net.Mail;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Distribution
{
	/// <summary>
	/// Represents a list of FaxDistributionInfo objects.
	/// </summary>
	public class FaxDistributionInfoList : DataObjectList<FaxDistributionInfo>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public FaxDistributionInfoList()
		{
		}
	}
}
