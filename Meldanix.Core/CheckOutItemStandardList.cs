using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// List of standard checkouts, as returned by GetAllCheckOutItems.
	/// </summary>
	public class CheckOutItemStandardList : DataObjectList<CheckOutItemStandard>
	{
		/// <summary>
		/// This constructor is provided to help ensure VB.NET supports "New".
		/// </summary>
		public CheckOutItemStandardList()
		{
		}
	}
}
