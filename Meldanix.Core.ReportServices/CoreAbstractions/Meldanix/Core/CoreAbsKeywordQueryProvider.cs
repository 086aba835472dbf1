/*
 * Builds a keyword query for an abstract session, first converting it to the core Session that
 * CoreAbsKeywordQuery requires.
 */
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	internal class CoreAbsKeywordQueryProvider : ICoreAbsKeywordQueryProvider
	{
		public ICoreAbsKeywordQuery CreateKeywordQuery(ISession session)
		{
			var newSession = CoreAbsSession.SafelyCastToSession(session);
			return new CoreAbsKeywordQuery(newSession);
		}
	}
}
