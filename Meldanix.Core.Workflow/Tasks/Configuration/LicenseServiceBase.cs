/*
 * Default licensing service for task types: by default there is no friendly license name and every
 * check reports licensed.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    class LicenseServiceBase : ITaskTypeLicenseService, IService
    {
        ConfigurationModule _module;

        public LicenseServiceBase(ConfigurationModule module)
        {
            this._module = module;
        }

        public ConfigurationModule Module { get { return _module; } }

        public virtual string LicenseFriendlyName
        {
            get
            {
                return null;
            }
        }

        public virtual bool IsLicensed(ILicenseService licenseService)
        {
            return true;
        }

        /// <summary>
        /// Ignores the session and defers to IsLicensed, so overriding IsLicensed alone changes
        /// both checks.
        /// </summary>
        public virtual bool IsSessionLicensed(Meldanix.ISession session, ILicenseService licenseService)
        {
            return IsLicensed(licenseService);
        }
    }
}
