/*
 * Produces the offline list of rights and licences the session user holds, rather than converting
 * single objects. Its Type is null, so the factory reaches it only through
 * WrappedObjectType.Permission. Initialize must run first because ExecuteQuery reads the session
 * from the factory. Per-item building is not supported and it reports no dependencies; everything
 * comes from ExecuteQuery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    internal sealed class PermissionSyncTypeProcessor: ISyncTypeProcessor
    {
        private SyncTypeProcessorFactory Factory { get; set; }

        public bool ShouldBeCached => true;

        public void Initialize(SyncTypeProcessorFactory factory)
        {
            Factory = factory;
        }

        public DisconnectedObject BuildDisconnectedObject(SyncQuery query, object item)
        {
            // This processor produces its objects only through ExecuteQuery; a per-item build
            // throws.
            throw new NotSupportedException();
        }

        public IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, object item)
        {
            yield break;
        }

        public IEnumerable<object> GetImmediateInstanceDependencies(SyncQuery query, object item)
        {
            yield break;
        }

        public System.Collections.Generic.IEnumerable<DisconnectedObject> LoadDependencies(Meldanix.Disconnected.Core.Sync.SyncQuery query, object parent)
        {
            yield break;
        }

        public IEnumerable<DisconnectedObject> ExecuteQuery(SyncQuery query)
        {
            // Each entry pairs a name (Item1) with whether the check passed (Item2), and the Where
            // keeps only granted entries, so every yielded Value is true. The five categories come
            // in a fixed order: client privileges, configuration rights, client licences, server
            // licences, then licensed product types.
            foreach (var permission in PermissionUtility.GetAll<ClientPrivilege>(p => User.AccessPermissions(Factory.Session, p)).Where(e => e.Item2))
            {
                yield return new Meldanix.Disconnected.Core.ClientPrivilege {Name = permission.Item1, Value = permission.Item2};
            }
            
            foreach (var permission in PermissionUtility.GetAll<ConfigurationRight>(p => User.AccessPermissions(Factory.Session, p)).Where(e => e.Item2))
            {
                yield return new Meldanix.Disconnected.Core.ConfigurationRight { Name = permission.Item1, Value = permission.Item2 };
            }
            
            foreach (var permission in PermissionUtility.GetAll<ClientProductCode>(p => Meldanix.Core.License.LicenseManager.GetLicenseManager(Factory.Session.DataSourceName).IsClientLicenseAcquired(Factory.Session, p)).Where(e => e.Item2))
            {
                yield return new Meldanix.Disconnected.Core.ClientProductCode { Name = permission.Item1, Value = permission.Item2 };
            }
            
            foreach (var permission in PermissionUtility.GetAll<ServerProductCode>(p => Meldanix.Core.License.LicenseManager.GetLicenseManager(Factory.Session.DataSourceName).IsServerLicenseAcquired(Factory.Session.DataSourceName, p)).Where(e => e.Item2))
            {
                // Number is the numeric value of the ServerProductCode enum member whose name
                // matches Item1, cast to long.
                yield return new Meldanix.Disconnected.Core.ServerProductCode { Name = permission.Item1, Value = permission.Item2, Number = (long)Enum.Parse(typeof(ServerProductCode), permission.Item1) };
            }
            
            foreach (var permission in PermissionUtility.GetAll<ProductType>(p => Meldanix.Core.License.LicenseManager.GetLicenseManager(Factory.Session.DataSourceName).IsProductLicensed(p)).Where(e => e.Item2))
            {
                yield return new Meldanix.Disconnected.Core.ProductType { Name = permission.Item1, Value = permission.Item2 };
            }
        }

        /// <summary>
        /// A null Type keeps this processor out of the factory's runtime-type lookup.
        /// </summary>
        public Type Type => null;

        public WrappedObjectType WrappedType => WrappedObjectType.Permission;
    }
}
