using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Providers
{
    /// <summary>
    /// Both overloads are picked by the argument's static type and answer from PermissionHelper for
    /// the current user.
    /// </summary>
    internal sealed class PermissionProvider : IPermissionProvider
    {
        private readonly OnBaseDataContext _context;

        internal PermissionProvider(OnBaseDataContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Gets a value indicating whether the supplied configuration right is enabled for the current user
        /// </summary>
        /// <param name="configurationRight">Configuration right to check for</param>
        public bool HasPermission(Meldanix.ConfigurationRight configurationRight)
        {
            return PermissionHelper.HasConfigurationRight(configurationRight);
        }

        /// <summary>
        /// Gets a value indicating whether the supplied client privilege is enabled for the current user.
        /// </summary>
        /// <param name="clientPrivilege">Client privilege to check for</param>
        public bool HasPermission(Meldanix.ClientPrivilege clientPrivilege)
        {
            return PermissionHelper.HasClientPrivilege(clientPrivilege);
        }       
    }
}
