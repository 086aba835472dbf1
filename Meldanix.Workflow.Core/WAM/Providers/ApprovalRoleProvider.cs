/*
 * Serves approval roles as a singleton, reading the per-data-source role list from the data source
 * cache and finding a single role by id within that list.
 */
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;

namespace Meldanix.Workflow.Core.WAM.Providers
{
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IApprovalRoleProvider))]
    internal class ApprovalRoleProvider : IApprovalRoleProvider
    {
        private readonly IDataSourceCache _dataSourceCache;

        public ApprovalRoleProvider(IDataSourceCache dataSourceCache)
        {
            Shared.Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));
            _dataSourceCache = dataSourceCache;
        }

        public IApprovalRole GetApprovalRole(string datasourcename, long id)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            // Unlike the approval process lookup, there is no early return for an id of zero here;
            // the id goes to this guard, and then the role is looked up in the full cached list of
            // the named data source.
            Shared.Guard.VerifyArgumentGreaterThanZero(id, nameof(id));
            return GetApprovalRoles(datasourcename).Find(id);
        }

        public ICoreObjectList<IApprovalRole> GetApprovalRoles(string dataSourceName)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            return _dataSourceCache.GetApprovalRoles(dataSourceName);
        }
    }
}
