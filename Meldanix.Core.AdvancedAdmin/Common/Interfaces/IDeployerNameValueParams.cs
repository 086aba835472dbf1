/*
 * Named parameters a deployer command reads, split into target and path settings, runtime login
 * values and admin login values.
 */
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Services.Client;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IDeployerNameValueParams
    {
        string TargetMachineName { get; }
        string DeploymentPath { get; }
        string OutFile { get; }
        /// <summary>
        /// ComponentAssemblyPath and ComponentClassName are settable, so they can be filled in
        /// after the other values are read.
        /// </summary>
        string ComponentAssemblyPath { get; set; }
        string ComponentClassName { get; set; }
        string DomainUserName { get; }
        string DomainPassword { get; }
        string DataSourceName { get; }
        string AppServerURL { get; }
        string AdminDataSourceName { get; }
        string AdminAppServerURL { get; }
        /// <summary>
        /// Nullable members tell an absent value apart from a default one; RuntimeIsServiceAccount,
        /// for example, can be null, false or true.
        /// </summary>
        ServiceLoginInformation.AuthType? RuntimeAuthenticationType { get; }
        string RuntimeUserName { get; }
        string RuntimePassword { get; }
        long? RuntimeInstitutionId { get; }
        bool? RuntimeIsServiceAccount { get; }
        ServiceLoginInformation.AuthType? AdminAuthenticationType { get; }
        string AdminUserName { get; }
        string AdminPassword { get; }
        string TenantName { get; }
        EnvironmentType? EnvironmentType { get; }
        Bitness Bitness { get; }
    }
}
