/*
 * Settings needed to open a connection: the target, login details, a data source or app server
 * URL, or an existing session.
 */
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Services.Client;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IConnectionProps
    {
        string ComponentInstanceName { get; }
        ComponentType ComponentType { get; }
        string HostName { get; }
        string HostDomain { get; }
        string UserName { get; }
        string UserDomain { get; }
        /// <summary>
        /// The password is held as raw bytes, not as a string.
        /// </summary>
        byte[] Password { get; }
        /// <summary>
        /// DataSourceName is the only settable member, so it can be changed after the rest of the
        /// settings are built.
        /// </summary>
        string DataSourceName { get; set; }
        string AppServerUrl { get; }
        ServiceLoginInformation.AuthType AuthType { get; }
        long InstitutionID { get; }
        bool IsServiceAccount { get; }
        string Base64EncodedSecuredData { get; }
        ISession ExistingSession { get; }
        bool CredentialsAvailable { get; }
    }
}
