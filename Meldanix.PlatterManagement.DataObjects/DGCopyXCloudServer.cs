/*
 * Pairs a disk group copy, given by disk group and physical platter numbers, with a cloud server
 * number in a dgcopyxcloudserver record. The list type looks up the pairing for one copy by a
 * linear scan.
 */
using Meldanix.Data.Legacy;
using Meldanix.Common;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
	public class DGCopyXCloudServer : DataObjectContainer<dgcopyxcloudserver>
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

		public long PhysicalPlatterNum
		{
            get
            {
                return dataObject.physicalplatternum;
            }

            set
            {
                dataObject.physicalplatternum = value;
            }
		}

		public long CloudServerNum
		{
            get
            {
                return dataObject.cloudservernum;
            }

            set
            {
                dataObject.cloudservernum = value;
            }
		}
	}

	public class DGCopyXCloudServerList : DataObjectList<DGCopyXCloudServer>
	{
		/// <summary>
		/// Returns the first entry whose disk group and physical platter both equal those of
		/// dgcopy, or null when none does, including on an empty list; later duplicates are never
		/// reached.
		/// </summary>
		public DGCopyXCloudServer FindByDGCopy(DGCopyID dgcopy)
		{
			foreach (DGCopyXCloudServer xDgCs in this)
			{
				if (xDgCs.DiskGroupNum == dgcopy.DiskGroupNum &&
					xDgCs.PhysicalPlatterNum == dgcopy.PhysicalPlatterNum)
				{
					return xDgCs;
				}
			}

			return null;
		}
	}
}
