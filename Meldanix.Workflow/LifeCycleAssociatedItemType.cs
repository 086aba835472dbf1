using System;

using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow
{
	/// <summary>
	/// Used for associating and disassociating item types from life cycles.
	/// 
	/// Item types allow for specifying document types that are compatable with
	/// a life cycle. Document types associated with a life cycle can be added to
	/// that life cycle.
	/// </summary>
	public class LifeCycleAssociatedItemType
	{
		#region Instance variables
		private readonly long _lifeCycleID;
		private readonly long _itemTypeID;
		private readonly long _flags;
		#endregion // Instance variables

		#region Constructor
		public LifeCycleAssociatedItemType(long lifeCycleID, long itemTypeID, long flags)
		{
			// Only the life cycle ID is range-checked; zero is allowed, while item type and flags
			// accept any value.
			Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleID, "lifeCycleID");
			Guard.DoNotVerify(itemTypeID);
			Guard.DoNotVerify(flags);

			_lifeCycleID = lifeCycleID;
			_itemTypeID = itemTypeID;
			_flags = flags;
		}
		#endregion // Constructor

		#region Public Properties
		/// <summary>
		/// Gets the life cycle ID.
		/// </summary>
		/// <value>
		/// The life cycle ID.
		/// </value>
		public long LifeCycleID { get { return _lifeCycleID; } }

		/// <summary>
		/// Gets the item type ID.
		/// </summary>
		/// <value>
		/// The item type ID.
		/// </value>
		public long ItemTypeID { get { return _itemTypeID; } }

		/// <summary>
		/// When true, the item type isn't added to the life cycle until the next save.
		/// </summary>
		public bool DelayAddingToLifeCycleUntilSave
		{
			get
			{
				// Only bit 0 of the flags is read here; the other bits are kept but nothing in
				// this class reads them. Example: flags 3 gives true, and 2 gives false.
				const long mask = 1;
				return ((_flags & mask) != 0);
			}
		}
		#endregion // Public Properties

		#region Public Methods
		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return string.Format("Life Cycle: {0}, Item Type: {1}", _lifeCycleID, _itemTypeID);
		}
		#endregion // Public Methods
	}
}
