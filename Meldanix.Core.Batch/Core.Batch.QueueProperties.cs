/*
 * Exposes one scanprocess record as queue properties. The IDs, flags value and default position
 * are read straight from the record, and each boolean flag property tests one bit of that flags
 * value. IndexStatus reads and writes the record's index status as ArchiveFlags. Visible, Included
 * and Primary live only in memory, and Visible and Included start as true.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Batch
{
	public class QueueProperties : CoreDataObjectContainerDataSourceBased<scanprocess>
	{
		private bool _visible = true;
		private bool _included = true;

		public bool Primary { get; set; }

		public long StatusCategoryID
		{
			get
			{
				return base.dataObject.categorystatus;
			}
		}

		public long StatusID
		{
			get
			{
				return base.dataObject.status;
			}
		}

		public long ScanProcessFlags
		{
			get
			{
				return base.dataObject.scanprocessflags;
			}
		}

		public long DefaultPosition
		{
			get
			{
				return base.dataObject.defaultposition;
			}
		}

		public bool ContentRequired
		{
			get
			{
				// Inside this class the name ScanProcessFlags refers to the property, so the enum
				// is qualified with Core; this property tests the BatchesRequired bit.
				return ScanProcessFlags.IsFlagSet(Core.ScanProcessFlags.BatchesRequired);
			}
		}

		public bool TransitionTo
		{
			get
			{
				return ScanProcessFlags.IsFlagSet(Core.ScanProcessFlags.TransitionTo);
			}
		}

		public bool TransitionFrom
		{
			get
			{
				return ScanProcessFlags.IsFlagSet(Core.ScanProcessFlags.TransitionFrom);
			}
		}

		public bool InProgressFollows
		{
			get
			{
				return ScanProcessFlags.IsFlagSet(Core.ScanProcessFlags.InProgressFollows);
			}
		}

		public ArchiveFlags IndexStatus
		{
			get
			{
				return (ArchiveFlags)base.dataObject.indexstatus;
			}
			set
			{
				base.dataObject.indexstatus = (long)value;
			}
		}

		public bool CheckWorkstation
		{
			get
			{
				return ScanProcessFlags.IsFlagSet(Core.ScanProcessFlags.CheckWorkstation);
			}
		}

		public bool Automate
		{
			get
			{
				return ScanProcessFlags.IsFlagSet(Core.ScanProcessFlags.Automate);
			}
		}

		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
			}
		}

		public bool Included
		{
			get
			{
				return _included;
			}
			set
			{
				_included = value;
			}
		}
	}

	/// <summary>
	/// Typed list of queue property objects with no members of its own.
	/// </summary>
	public class QueuePropertiesList : DataObjectList<QueueProperties>
	{
	}
}
