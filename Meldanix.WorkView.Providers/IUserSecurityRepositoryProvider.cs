using Meldanix.Common;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of UserSecurityRepositoryProvider that its callers use.
    /// </summary>
    public interface IUserSecurityRepositoryProvider
    {
        IUserSecurityRepository GetUserSecurityRepository(string dataSourceName);
        void ClearUserSecurityRepository(string dataSourceName);
    }
}
