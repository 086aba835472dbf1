/*
 * Creates a lockable item for a session and lockable by building a CoreAbsLockableItem, which
 * creates the matching core LockableItem first.
 */
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	internal class CoreAbsLockableItemProvider : ICoreAbsLockableItemProvider
	{
		public ICoreAbsLockableItem CreateLockableItem(ISession session, ICoreAbsLockable lockable)
		{
			return new CoreAbsLockableItem(session, lockable);
		}
	}
}
