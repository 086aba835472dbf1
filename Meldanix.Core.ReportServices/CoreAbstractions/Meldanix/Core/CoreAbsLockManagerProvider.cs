/*
 * Hands out a new CoreAbsLockManager on every request and builds generic lock keys; nothing is
 * cached, so two calls for one session give two managers.
 */
using Meldanix.Common.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	public class CoreAbsLockManagerProvider : ICoreAbsLockManagerProvider
	{
		public ICoreAbsLockManager GetLockManager(ISession session)
		{
			return new CoreAbsLockManager(session);
		}

		public ICoreAbsGenericLockKey GetGenericLockKey(long keyValue, LockType keyType)
		{
			return new CoreAbsGenericLockKey(keyValue, keyType);
		}
	}
}
