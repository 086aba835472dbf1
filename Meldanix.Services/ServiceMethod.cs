using System;
using System.Collections.Generic;

namespace Meldanix.Services
{
    /// <summary>
    /// Definition of one service method: its name, parameters and the privileges, rights and
    /// licenses a caller must hold. The lists are created once and never replaced, so callers fill
    /// them in place.
    /// </summary>
    class ServiceMethod
    {
        string _name;

        /// <summary>
        /// Each getter returns the live list rather than a copy, so anything added through it
        /// changes this definition.
        /// </summary>
        readonly List<ServiceParameter> _inputParameters = new List<ServiceParameter>();
        readonly List<ServiceParameter> _outputParameters = new List<ServiceParameter>();
        readonly List<RequiredClientPrivilege> _requiredClientPrivileges = new List<RequiredClientPrivilege>();
        readonly List<RequiredConfigurationRight> _requiredConfigurationRights = new List<RequiredConfigurationRight>();
        readonly List<RequiredLicense> _requiredLicenses = new List<RequiredLicense>();
        
        internal ServiceMethod() {
        }
        
        /// <summary>
        /// Gets/sets the service method name
        /// </summary>
        internal String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets the list of the service method input parameters
        /// </summary>
        internal List<Meldanix.Services.ServiceParameter> InputParameters
        {
            get { return _inputParameters; }
        }

        /// <summary>
        /// Gets the list of the service method output parameters
        /// </summary>
        internal List<Meldanix.Services.ServiceParameter> OutputParameters
        {
            get { return _outputParameters; }
        }

        /// <summary>
        /// Gets the required client privileges
        /// </summary>
        internal List<RequiredClientPrivilege> RequiredClientPrivileges
        {
            get { return _requiredClientPrivileges; }
        }
        
        /// <summary>
        /// Gets the required configuration rights
        /// </summary>
        internal List<RequiredConfigurationRight> RequiredConfigurationRights
        {
            get { return _requiredConfigurationRights; }
        }
        
        /// <summary>
        /// Gets the required client licenses
        /// </summary>
        internal List<RequiredLicense> RequiredLicenses
        {
            get { return _requiredLicenses; }
        }
    }
}
