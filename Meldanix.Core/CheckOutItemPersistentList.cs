/*
 * Typed list that holds persistent check-out items.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public class CheckOutItemPersistentList : DataObjectList<CheckOutItemPersistent>
	{
		public CheckOutItemPersistentList()
		{
		}
	}
}
