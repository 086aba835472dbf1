using System;
using System.Collections.Generic;

using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Authentication.ActiveDirectory.Enhanced
{
    /// <summary>
    /// Represents a SecPrincipal object.
    /// </summary>
    public sealed class SecPrincipal : DataObjectContainer<secprincipal>
    {
        /// <summary>
        /// Primary key of the stored principal row, read straight from the underlying data object.
        /// </summary>
        internal long ID
        {
            get { return this.dataObject.secprincipalnum; }
        }

        internal string Name
        {
            get { return this.dataObject.principalname; }
        }

        internal string DN
        {
            get { return this.dataObject.principaldn; }
        }

        internal string SID
        {
            get { return this.dataObject.principalsid; }
        }

        /// <summary>
        /// Gets the Meldanix.Core.Security.SecUser ID specified by an "Account Association" attribute mapping.
        /// </summary>
        public long UserGroupNum
        {
            get { return this.dataObject.usergroupnum; }
        }

        internal long SecDomainNum
        {
            get { return this.dataObject.secdomainnum; }
        }

        internal SecurityPrincipalType Type
        {
            // The stored number is cast without checking, so a value outside 0 to 2 becomes an
            // unnamed enum value rather than an error.
            get { return (SecurityPrincipalType)this.dataObject.principaltype; }
        }

        internal SecurityPrincipalPurpose Purpose
        {
            // Cast as stored: 0 means the mapping includes the principal and 1 means it excludes
            // it; other numbers pass through unnamed.
            get { return (SecurityPrincipalPurpose)this.dataObject.mappingpurpose; }
        }

        /// <summary>
        /// Gets all of the configured group mappings.
        /// </summary>
        /// <param name="datasourceName">The datasource (i.e. the OnBase database) for which mappings are to be returned.</param>
        /// <returns>All configured group mappings.</returns>
        public static OBGroupMappingMap GetGroupMappings(string datasourceName)
        {
            // Loaded once per datasource through the shared loader and cached under the group
            // mapping key, so later calls return the cached map instead of querying again.
            return CoreUtility.GetDatasourceCollection<OBGroupMappingMap>(
                datasourceName, _secprincipalLoader, CacheKey.OBGroupMappingMap);
        }

        private static OBGroupMappingMap loadSecPrincipals(string dsname)
        {
            return Data.SystemDataAccessRegistry.Instance.GetService().Create(dsname).GetSecPrincipals();
        }

        /// <summary>
        /// One static loader delegate is reused for every datasource, so all callers share the same
        /// load path into the cache.
        /// </summary>
        private static DatasourceLoader<OBGroupMappingMap> _secprincipalLoader
            = new DatasourceLoader<OBGroupMappingMap>(loadSecPrincipals);

        internal enum SecurityPrincipalPurpose : long
        {
            Inclusion = 0,
            Exclusion = 1
        }

        internal enum SecurityPrincipalType : long
        {
            Unknown = 0,
            Group = 1,
            User = 2
        }
    }

    /// <summary>
    /// Represents a map of Active Directory group mappings.
    /// </summary>
    public sealed class OBGroupMappingMap : Dictionary<long, DataObjectList<SecPrincipal>>
    {
    }
}
