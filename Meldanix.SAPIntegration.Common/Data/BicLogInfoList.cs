using System.Collections.Generic;

namespace Meldanix.SAPIntegration.Common.Data
{
	/// <summary>
	/// Class BicLogInfoList
	/// </summary>
	public class BicLogInfoList
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BicLogInfoList"/> class.
		/// </summary>
		public BicLogInfoList()
		{
			bicLogInfoList = new List<BicLogInfo>();
		}

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>The count.</value>
		public long Count => bicLogInfoList.Count;

		/// <summary>
		/// Adds the specified bic log information.
		/// </summary>
		/// <param name="bicLogInfo">The bic log information.</param>
		public void Add(BicLogInfo bicLogInfo)
		{
			bicLogInfoList.Add(bicLogInfo);
		}

		/// <summary>
		/// Gets the bic log information list.
		/// </summary>
		/// <returns>List&lt;BicLogInfo&gt;.</returns>
		public List<BicLogInfo> GetBicLogInfoList()
		{
			// This returns the live internal list rather than a copy.
			return bicLogInfoList;
		}

		/// <summary>
		/// The list reference is readonly but its contents are not, so entries can be added or
		/// removed through the returned list.
		/// </summary>
		private readonly List<BicLogInfo> bicLogInfoList;
	}
}
