/*
 * Platter access that uses a configured alias path in place of the platter's last used drive. The
 * base class builds mount checks, file paths and the server name from MountPath, so all of them
 * follow the alias.
 */
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    internal class DGAliasPlatterAccess : DGPlatterAccess
    {
        private DiskgroupAlias _alias;

        internal DGAliasPlatterAccess(DiskgroupAlias alias, PhysicalPlatter platter, IDGVolumeAccess volume) :
            base(platter, volume)
        {
            _alias = alias;
        }

        public override string MountPath { get { return _alias.AliasPath; } }
    }
}
