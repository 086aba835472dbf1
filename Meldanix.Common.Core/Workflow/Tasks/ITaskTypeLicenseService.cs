using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Tells whether a task type is licensed.
    /// </summary>
    public interface ITaskTypeLicenseService
    {
        /// <summary>Gets the name of the licence the task type needs, or null.</summary>
        string LicenseFriendlyName { get; }

        /// <summary>Gets a value indicating whether the licence service grants the task type.</summary>
        bool IsLicensed(ILicenseService licenseService);

        /// <summary>Gets a value indicating whether the task type is licensed for the session.</summary>
        bool IsSessionLicensed(Meldanix.ISession session, ILicenseService licenseService);
    }
}
