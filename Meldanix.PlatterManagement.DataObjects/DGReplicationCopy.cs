/*
 * Each dgreplicationcopy record states that, within a disk group, one physical platter is
 * replicated to another. The list type answers three queries by scanning its entries in order:
 * whether a platter is a source, which destinations a source has, and which source feeds a
 * destination.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.PlatterManagement.DataObjects
{
	public class DGReplicationCopy : DataObjectContainer<dgreplicationcopy>
	{
		public long DiskGroupNum
		{
            get
            {
                return dataObject.diskgroupnum;
            }

            set
            {
                dataObject.diskgroupnum = value;
            }
		}

		public long DestPhysicalPlatterNum
		{
            get
            {
                return dataObject.destphysplatternum;
            }

            set
            {
                dataObject.destphysplatternum = value;
            }
		}

		public long SourcePhysicalPlatterNum
		{
            get
            {
                return dataObject.sourcephysplatternum;
            }

            set
            {
                dataObject.sourcephysplatternum = value;
            }
		}
	}

	public class DGReplicationCopyList : DataObjectList<DGReplicationCopy>
	{
		public bool IsReplicationSource(long diskGroupNum, long physicalPlatterNum)
		{
			foreach (DGReplicationCopy dgrc in this)
			{
				if (dgrc.DiskGroupNum == diskGroupNum &&
					dgrc.SourcePhysicalPlatterNum == physicalPlatterNum)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Collects every matching destination in list order, keeping duplicates, and returns an
		/// empty list when none match. Example: entries (group 1, 2→5) and (group 1, 2→6) give [5,
		/// 6] for disk group 1, source 2.
		/// </summary>
		public List<long> GetReplDestPlatterNums(long diskGroupNum, long sourcePhysicalPlatterNum)
		{
			List<long> replPlatterNums = new List<long>();

			foreach (DGReplicationCopy dgrc in this)
			{
				if (dgrc.DiskGroupNum == diskGroupNum &&
					dgrc.SourcePhysicalPlatterNum == sourcePhysicalPlatterNum)
				{
					replPlatterNums.Add(dgrc.DestPhysicalPlatterNum);
				}
			}

			return replPlatterNums;
		}

		public long FindSourcePlatterForDest(long diskGroupNum, long destPhysicalPlatterNum)
		{
			foreach (DGReplicationCopy dgrc in this)
			{
				if (dgrc.DiskGroupNum == diskGroupNum &&
					dgrc.DestPhysicalPlatterNum == destPhysicalPlatterNum)
				{
					return dgrc.SourcePhysicalPlatterNum;
				}
			}

			// 0 means no entry has this destination; with the entries above, destination 6 gives 2
			// and destination 7 gives 0.
			return 0;
		}
	}
}
