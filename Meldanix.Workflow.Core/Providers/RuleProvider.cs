/*
 * Serves rules either from the data-source cache or from the session cache, depending on whether a
 * data source name or a session is given. Single-rule lookups validate their arguments, return
 * null for an ID of zero and otherwise search the matching list.
 */
using Meldanix.Common.Core;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Providers
{
	[DependencyInjected(ServiceLifetime.Singleton, typeof(IRuleProvider))]
	internal class RuleProvider : IRuleProvider
	{
		private readonly IDataSourceCache _dataSourceCache;

		private readonly ISessionCache _sessionCache;

		public RuleProvider(IDataSourceCache dataSourceCache, ISessionCache sessionCache)
		{
			Guard.VerifyArgumentNotNull(dataSourceCache, "dataSourceCache");
			Guard.VerifyArgumentNotNull(sessionCache, "sessionCache");
			_dataSourceCache = dataSourceCache;
			_sessionCache = sessionCache;
		}

		public IRule GetRule(string dataSourceName, long id)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentGreaterThanEqualZero(id, "id");
			// The guard rejects negative IDs, so zero is the only remaining value treated as no
			// rule, returning null before any cache access.
			if (id == 0L)
			{
				return null;
			}
			return GetRules(dataSourceName).Find(id);
		}

		public IRule GetRule(ISession session, long id)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentGreaterThanEqualZero(id, "id");
			if (id == 0L)
			{
				return null;
			}
			return GetRules(session).Find(id);
		}

		public ICoreObjectList<IRule> GetRules(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return _dataSourceCache.GetRules(dataSourceName);
		}

		public ICoreObjectList<IRule> GetRules(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			// Unlike the queue lookups, service accounts get no special case here; every session
			// is answered from the session cache.
			return _sessionCache.GetRules(session);
		}
	}
}
