/*
 * Lists disk groups from the diskgroup data access as DiskGroupModel backing elements in an
 * ElementList, either all of them or only those for which IsS3 returns false. Both methods copy
 * the name, ID, type and flags the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.Types;

namespace Meldanix.PlatterManagement.Core.Services
{
	internal class PlatterManagementService : Meldanix.PlatterManagement.Services.IPlatterManagementService
	{
		private IPMSessionContext _context;

		internal PlatterManagementService(IPMSessionContext context)
		{
			_context = context;
		}

		public void GetDiskGroups(out ElementList diskGroups)
		{
			var diskgroupDA = _context.Factory.GetDiskgroupDataAccess();

			diskGroups = new ElementList();

			// Items are added in the order the data access returns them.
			foreach (var diskgroup in diskgroupDA.GetDiskgroups())
			{
				var diskgroupModel = new DiskGroupModel
				{
					DiskGroupName = diskgroup.Name,
					DiskGroupNumber = diskgroup.ID,
					DiskGroupType = diskgroup.DiskgroupType,
					DiskGroupFlags = diskgroup.Flags
				};

				diskGroups.Add(diskgroupModel.BackingElement);
			}
		}

		public void GetNonS3DiskGroups(out ElementList diskGroups)
		{
			var allDiskGroups = _context.Factory.GetDiskgroupDataAccess().GetDiskgroups();
			diskGroups = new ElementList();

			// The filter leaves out disk groups for which IsS3 returns true, and the rest are
			// mapped just as in GetDiskGroups.
			Meldanix.CollectionUtils.AddRange(diskGroups,
				allDiskGroups
					.Where(dg => !dg.IsS3())
					.Select(dg => new DiskGroupModel
					{
						DiskGroupName = dg.Name,
						DiskGroupNumber = dg.ID,
						DiskGroupType = dg.DiskgroupType,
						DiskGroupFlags = dg.Flags
					}.BackingElement));
		}
	}
}
