using System;
using System.Collections.Generic;
using Meldanix.Types;


namespace Meldanix.Services
{
    /// <summary>
    /// ServiceProviderSkeleton
    /// </summary>
    public abstract class ServiceProviderSkeleton
    {
        /// <summary>
        /// Each list is returned live from its getter, so subclasses and callers add their
        /// requirements directly to it.
        /// </summary>
        List<RequiredLicense> _requiredLicenses = new List<RequiredLicense>();
        List<RequiredConfigurationRight> _requiredConfigurationRights = new List<RequiredConfigurationRight>();
        List<RequiredClientPrivilege> _requiredClientPrivileges = new List<RequiredClientPrivilege>();

        /// <summary>
        /// Create the ServiceProviderSkeleton
        /// </summary>
        public ServiceProviderSkeleton()
        {
        }
        
        /// <summary>
        /// The ServiceProvider's Name
        /// </summary>
        public abstract String Name { get; }

        /// <summary>
        /// Produces the IAuthenticator for this auth token
        /// </summary>
        /// <param name="authToken">auth token</param>
        /// <returns>IAuthenticator based on passed in params </returns>
        public abstract IAuthenticator GetAuthenticator(object authToken);

        /// <summary>
        /// Gets the list of RequiredLicenses for this ServiceProvider
        /// </summary>
        public List<RequiredLicense> RequiredLicenses
        {
            get
            {
                return _requiredLicenses;
            }
        }

        /// <summary>
        /// Gets the list of RequiredClientPrivileges for this ServiceProvider
        /// </summary>
        public List<RequiredClientPrivilege> RequiredClientPrivileges
        {
            get
            {
                return _requiredClientPrivileges;
            }
        }

        /// <summary>
        /// Gets the list of RequiredConfigurationRights for this ServiceProvider
        /// </summary>
        public List<RequiredConfigurationRight> RequiredConfigurationRights
        {
            get
            {
                return _requiredConfigurationRights;
            }
        }
    }
}
