/*
 * Wraps a prdeliverymethod row as a read-only DeliveryMethod whose ID and Name read straight from
 * the row, and collects these objects in a list keyed by ID.
 */
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.PhysicalRecords
{
	public class DeliveryMethod : DataObjectContainer<prdeliverymethod>, IDataIndexedById, ICoreObjectIndexedById
	{
		public DeliveryMethod()
		{		}

		public long ID
		{
			get { return dataObject.delivmethodnum; }
		}

		public string Name
		{
			get { return dataObject.delivmethodname; }
		}
	}

	public class DeliveryMethodList : DataObjectList<DeliveryMethod>
	{
		///<summary>
		/// Add
		///</summary>
		///<param name="item"></param>
		public override void Add(DeliveryMethod item)
		{
			Guard.VerifyArgumentNotNull(item, "item");
			// An item whose ID is already in the list is dropped without error, so the first one
			// added is kept.
			DeliveryMethod deliveryMethod = Find(item.ID);
			if (deliveryMethod == null)
			{
				base.Add(item);
			}
		}
	}
}
