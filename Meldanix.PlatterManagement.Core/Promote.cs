/*
 * Carries out promotion operations by building a new PromoteImpl on every call, from the context's
 * factory: file access, diskgroup data access and the configuration's alias list. PromoteDiskgroup
 * loads the diskgroup by id and then does the same promotion that DoPromote does for a diskgroup
 * it is given.
 */
using Meldanix.PlatterManagement.Core.Processors;
using Meldanix.PlatterManagement.DataObjects;
namespace Meldanix.PlatterManagement.Core
{
	internal class Promote : IPMPromote, IPromote
	{
		IPMSessionContext _context;
		internal Promote(IPMSessionContext context)
		{
			_context = context;
		}

		private PromoteImpl GetPromoteImpl()
		{
			var fileAccess = _context.Factory.GetFileAccessImpl();
			var ddDataAccess = _context.Factory.GetDiskgroupDataAccess();
			return new PromoteImpl(_context, ddDataAccess, fileAccess, _context.Factory.GetConfigurationSettings().AliasList);
		}

		public void PromoteDiskgroup(long diskgroupId)
		{
			var dd = _context.Factory.GetDiskgroupDataAccess().GetDiskgroup(diskgroupId);
			GetPromoteImpl().DoPromote(dd);
		}

		public void DoPromote(Diskgroup diskgroup)
		{
			GetPromoteImpl().DoPromote(diskgroup);
		}

		public bool GetPlatterPrepathedString(long diskgroupId, long logicalPlatterId, long copyNum, out string newPath)
		{
			// The bool result and newPath are passed through from PromoteImpl unchanged.
			return GetPromoteImpl().GetPlatterPrepathedString(diskgroupId, logicalPlatterId, copyNum, out newPath);
		}

		public void CreatePlatter(PhysicalPlatter platter)
		{
			GetPromoteImpl().CreatePlatter(platter);
		}

	}
}
