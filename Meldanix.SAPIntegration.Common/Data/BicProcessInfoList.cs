using System.Collections.Generic;
using System.Configuration.Provider;
using Meldanix.Types;

namespace Meldanix.SAPIntegration.Common.Data
{
	/// <summary>
	/// Class BicProcessInfoList
	/// </summary>
	public class BicProcessInfoList
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BicProcessInfoList"/> class.
		/// </summary>
		public BicProcessInfoList()
		{
			bicProcessInfolist = new List<BICProcessInfo>();
		}

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>The count.</value>
		public long Count => bicProcessInfolist.Count;

		/// <summary>
		/// Adds the specified bic process information.
		/// </summary>
		/// <param name="bicProcessInfo">The bic process information.</param>
		public void Add(BICProcessInfo bicProcessInfo)
		{
			bicProcessInfolist.Add(bicProcessInfo);
		}

		/// <summary>
		/// Gets the bic process information list.
		/// </summary>
		/// <returns>List&lt;BICProcessInfo&gt;.</returns>
		public List<BICProcessInfo> getbicProcessInfoList()
		{
			// This returns the live internal list, so callers can modify it.
			return bicProcessInfolist;
		}

		/// <summary>
		/// Only the constructor assigns this list, so it is never null.
		/// </summary>
		private List<BICProcessInfo> bicProcessInfolist;
	}
}
