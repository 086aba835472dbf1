/*
 * Collects the client privileges, configuration rights and server licenses declared for the
 * service a Request targets, and returns them as lists of lists. Each public getter calls its
 * private gatherer, which looks up the request's provider and full path through ServiceItemCache.
 * The gatherer merges declarations in a fixed order: the provider's first, then either the
 * instanced method's followed by its service class's, or, when no instanced method exists at that
 * path, the static method's. The public getter then keeps each declaration's non-empty inner list,
 * in that same order. The three pairs share no state and need no call order.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Services
{
    /// <summary>
    ///Provide static methods to manipulate privilege lists.
    /// </summary>
    public static class RequiredPrivilegeUtility
    {
        /// <summary>
        /// Get a list of the required client privileges for the specified Request.
        /// </summary>
        /// <param name="Request">The Request.</param>
        /// <returns><see cref="System.Collections.Generic.List"/>&lt;<see cref="System.Collections.Generic.List"/>&lt;<see cref="ClientPrivilege"/>&gt;&gt;.</returns>
        public static List<List<ClientPrivilege>> GetRequiredClientPrivileges(Request Request)
        {
            // The outer list is always returned and never null. It stays empty when nothing is
            // declared or when every declaration has a null or empty Privilege list.
            List<List<ClientPrivilege>> RequestPrivilegeList = new List<List<ClientPrivilege>>();
            // Declarations arrive with the provider's first, then the method's and class's or the
            // static method's, and that order carries into the result.
            List<RequiredClientPrivilege> ClientPrivilegeList = getClientPrivilegeList(Request);
            if (ClientPrivilegeList != null && ClientPrivilegeList.HasItems())
            {
                foreach (RequiredClientPrivilege service_req_privilege in ClientPrivilegeList)
                {
                    // Declarations with a null or zero-count Privilege list are dropped. For
                    // declarations holding [A, B], [] and [C], the result is [[A, B], [C]]: two
                    // entries, not three.
                    if (service_req_privilege.Privilege != null && service_req_privilege.Privilege.Count > 0)
                    {
                        // The inner list is added by reference, not copied, so changing it through
                        // the result changes the declaration object it came from.
                        RequestPrivilegeList.Add(service_req_privilege.Privilege);
                    }
                }
            }
            return RequestPrivilegeList;
        }

        /// <summary>
        /// Get a list of the required configuration rights for the specified Request.
        /// </summary>
        /// <param name="Request">The Request.</param>
        /// <returns><see cref="System.Collections.Generic.List"/>&lt;<see cref="System.Collections.Generic.List"/>&lt;<see cref="ConfigurationRight"/>&gt;&gt;.</returns>
        public static List<List<ConfigurationRight>> GetRequiredConfigurationRights(Request Request)
        {
            // Same steps as GetRequiredClientPrivileges: a never-null outer list with one
            // non-empty Privilege list per configuration-right declaration, in gatherer order.
            List<List<ConfigurationRight>> RequestRightList = new List<List<ConfigurationRight>>();
            List<RequiredConfigurationRight> ConfigurationRightList = getConfigurationRightList(Request);
            if (ConfigurationRightList != null && ConfigurationRightList.HasItems())
            {
                foreach (RequiredConfigurationRight service_req_privilege in ConfigurationRightList)
                {
                    if (service_req_privilege.Privilege != null && service_req_privilege.Privilege.Count > 0)
                    {
                        RequestRightList.Add(service_req_privilege.Privilege);
                    }
                }
            }
            return RequestRightList;
        }

        /// <summary>
        /// Get a list of the required Licenses for the specified Request.
        /// </summary>
        /// <param name="Request">The Request.</param>
        /// <returns><see cref="System.Collections.Generic.List"/>&lt;<see cref="System.Collections.Generic.List"/>&lt;<see cref="ServerProductCode"/>&gt;&gt;.</returns>
        public static List<List<ServerProductCode>> GetRequiredLicenses(Request Request)
        {
            // Same shape as the two getters above, but it reads each RequiredLicense's License
            // list rather than a Privilege list; null or empty License lists are skipped.
            List<List<ServerProductCode>> RequestLicenseList = new List<List<ServerProductCode>>();
            List<RequiredLicense> LicenseList = getRequiredLicenseList(Request);
            if (LicenseList != null && LicenseList.HasItems())
            {
                foreach (RequiredLicense service_req_privilege in LicenseList)
                {
                    // A declaration whose License list is null or has a Count of zero contributes
                    // nothing, so the outer list can be shorter than the gatherer's list.
                    if (service_req_privilege.License != null && service_req_privilege.License.Count > 0)
                    {
                        RequestLicenseList.Add(service_req_privilege.License);
                    }
                }
            }
            return RequestLicenseList;
        }

        /// <summary>
        /// Gets the (server) license list.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>System.Collections.Generic.List&lt;RequiredLicense&gt;.</returns>
        private static List<RequiredLicense> getRequiredLicenseList(Request request)
        {
            // A new list is built on each call and returned even when empty. Duplicates are kept,
            // so a license declared on both the provider and the method appears twice.
            List<RequiredLicense> licenseList = new List<RequiredLicense>();

            // The full path keys the two method lookups below, while the provider and class are
            // looked up by the raw ServiceProvider and Name. A null request throws
            // NullReferenceException here.
            string fullPath = ServiceItemCache.GetFullPath(request.ServiceProvider, request.Name);

            #region perform internal service object lookup

            // Provider-level declarations are added first whether or not any method is found, so a
            // request naming an unknown method still gets its provider's licenses.
            ServiceProviderSkeleton serviceProvider = ServiceItemCache.GetServiceProvider(request.ServiceProvider);
            if (serviceProvider != null && serviceProvider.RequiredLicenses != null && serviceProvider.RequiredLicenses.HasItems())
            {
                licenseList.AddRange(serviceProvider.RequiredLicenses);
            }
            #endregion

            #region search for an instanced service method
            // An instanced method takes precedence: when one exists at the path, the static lookup
            // is never made, so a static method at the same path adds nothing.
            ServiceMethodInstance serviceMethodInstance = ServiceItemCache.GetServiceMethodInstance(fullPath);
            if (serviceMethodInstance != null)
            {
                // Method-level entries follow the provider's and come before the class's.
                if (serviceMethodInstance.ServiceMethod.RequiredLicenses != null && serviceMethodInstance.ServiceMethod.RequiredLicenses.HasItems())
                {
                    licenseList.AddRange(serviceMethodInstance.ServiceMethod.RequiredLicenses);
                }
                
                // The service class is consulted only on this instanced branch, so a static method
                // never picks up class-level licenses.
                ServiceClassSkeleton serviceClass = ServiceItemCache.GetServiceClass(request.ServiceProvider, request.Name);
                if (serviceClass != null && serviceClass.RequiredLicenses != null && serviceClass.RequiredLicenses.HasItems())
                {
                    licenseList.AddRange(serviceClass.RequiredLicenses);
                }
            }
            else
            { 
                #region search for a static service method
								// Reached only when no instanced method exists at the path. This
								// type comes from the Static namespace and differs from the
								// ServiceMethodInstance used above.
								Meldanix.Services.Static.ServiceMethodInstance staticServiceMethodInstance = ServiceItemCache.GetStaticServiceMethodInstance(fullPath);
                if (staticServiceMethodInstance != null && staticServiceMethodInstance.ServiceMethod.RequiredLicenses != null && staticServiceMethodInstance.ServiceMethod.RequiredLicenses.HasItems())
                {
                    licenseList.AddRange(staticServiceMethodInstance.ServiceMethod.RequiredLicenses);
                }
                #endregion
            }
            #endregion
            // Example: a provider declaring one license and an instanced method declaring one,
            // with no class declarations, gives two entries, the provider's first.
            return licenseList;
        }

        /// <summary>
        /// Gets the (client) privilege list.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>System.Collections.Generic.List&lt;RequiredClientPrivilege&gt;.</returns>
        private static List<RequiredClientPrivilege> getClientPrivilegeList(Request request)
        {
            // Built the same way as in getRequiredLicenseList, but from RequiredClientPrivileges
            // at each level; duplicates across levels are kept.
            List<RequiredClientPrivilege> privilegeList = new List<RequiredClientPrivilege>();

            string fullPath = ServiceItemCache.GetFullPath(request.ServiceProvider, request.Name);

            #region perform internal service object lookup

            // Provider privileges go in first even when no method resolves, so an unknown method
            // name still yields them.
            ServiceProviderSkeleton serviceProvider = ServiceItemCache.GetServiceProvider(request.ServiceProvider);
            if (serviceProvider != null && serviceProvider.RequiredClientPrivileges != null && serviceProvider.RequiredClientPrivileges.HasItems())
            {
                privilegeList.AddRange(serviceProvider.RequiredClientPrivileges);
            }
            #endregion

            #region search for an instanced service method
            // When an instanced method exists, the static lookup below is skipped entirely.
            ServiceMethodInstance serviceMethodInstance = ServiceItemCache.GetServiceMethodInstance(fullPath);
            if (serviceMethodInstance != null)
            {

                if (serviceMethodInstance.ServiceMethod.RequiredClientPrivileges != null && serviceMethodInstance.ServiceMethod.RequiredClientPrivileges.HasItems())
                {
                    privilegeList.AddRange(serviceMethodInstance.ServiceMethod.RequiredClientPrivileges);
                }

                // Class-level privileges are gathered only for instanced methods and are appended
                // after the method's own.
                ServiceClassSkeleton serviceClass = ServiceItemCache.GetServiceClass(request.ServiceProvider, request.Name);
                if (serviceClass != null && serviceClass.RequiredClientPrivileges != null && serviceClass.RequiredClientPrivileges.HasItems())
                {
                    privilegeList.AddRange(serviceClass.RequiredClientPrivileges);
                }
            }
            else
            { 
                #region search for a static service method
								// Static methods contribute only their own privileges; no
								// provider-class lookup happens on this path.
								Meldanix.Services.Static.ServiceMethodInstance staticServiceMethodInstance = ServiceItemCache.GetStaticServiceMethodInstance(fullPath);
                if (staticServiceMethodInstance != null && staticServiceMethodInstance.ServiceMethod.RequiredClientPrivileges != null && staticServiceMethodInstance.ServiceMethod.RequiredClientPrivileges.HasItems())
                {
                    privilegeList.AddRange(staticServiceMethodInstance.ServiceMethod.RequiredClientPrivileges);
                }
                #endregion
            }
            #endregion
            return privilegeList;
        }

        /// <summary>
        /// Gets the (client) configuration right list.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>System.Collections.Generic.List&lt;RequiredConfigurationRight&gt;.</returns>
        private static List<RequiredConfigurationRight> getConfigurationRightList(Request request)
        {
            // Same lookups and order as the other two gatherers, reading
            // RequiredConfigurationRights at each level.
            List<RequiredConfigurationRight> rightList = new List<RequiredConfigurationRight>();

            string fullPath = ServiceItemCache.GetFullPath(request.ServiceProvider, request.Name);

            #region perform internal service object lookup

            ServiceProviderSkeleton serviceProvider = ServiceItemCache.GetServiceProvider(request.ServiceProvider);
            if (serviceProvider != null && serviceProvider.RequiredConfigurationRights != null && serviceProvider.RequiredConfigurationRights.HasItems())
            {
                rightList.AddRange(serviceProvider.RequiredConfigurationRights);
            }
            #endregion

            #region search for an instanced service method
            // The instanced and static branches are exclusive, so at most one kind of method
            // contributes rights.
            ServiceMethodInstance serviceMethodInstance = ServiceItemCache.GetServiceMethodInstance(fullPath);
            if (serviceMethodInstance != null)
            {

                if (serviceMethodInstance.ServiceMethod.RequiredConfigurationRights != null && serviceMethodInstance.ServiceMethod.RequiredConfigurationRights.HasItems())
                {
                    rightList.AddRange(serviceMethodInstance.ServiceMethod.RequiredConfigurationRights);
                }

                // Class rights are appended after the method's and are reached only through an
                // instanced method.
                ServiceClassSkeleton serviceClass = ServiceItemCache.GetServiceClass(request.ServiceProvider, request.Name);
                if (serviceClass != null && serviceClass.RequiredConfigurationRights != null && serviceClass.RequiredConfigurationRights.HasItems())
                {
                    rightList.AddRange(serviceClass.RequiredConfigurationRights);
                }
            }
            else
            {
                #region search for a static service method
								// Used only when no instanced method resolves at the full path; a
								// null result leaves just the provider's rights.
								Meldanix.Services.Static.ServiceMethodInstance staticServiceMethodInstance = ServiceItemCache.GetStaticServiceMethodInstance(fullPath);
                if (staticServiceMethodInstance != null && staticServiceMethodInstance.ServiceMethod.RequiredConfigurationRights != null && staticServiceMethodInstance.ServiceMethod.RequiredConfigurationRights.HasItems())
                {
                    rightList.AddRange(staticServiceMethodInstance.ServiceMethod.RequiredConfigurationRights);
                }
                #endregion
            }
            #endregion
            return rightList;
        }
    }
}
