using static Meldanix.Workflow.Tasks.Actions.CallWCFService.TaskConfiguration;

namespace Meldanix.WorkView
{
    public partial interface IWsdlInfo : ICoreObjectIndexedById
    {
        /// <summary>
        /// A web-service setting that can override its base configuration, chosen by the Override
        /// flags.
        /// </summary>
        long BaseConfigID { get; }

        /// <summary>
        /// Custom End Point
        /// </summary>
        string CustomEndPoint { get; }

        /// <summary>
        /// Metadata Protocol
        /// </summary>
        ServiceMetadataProtocol MetaDataProtocol { get; }

        /// <summary>
        /// Obblobnum is a raw long kept as stored.
        /// </summary>
        long Obblobnum { get; }

        long ObjectID { get; }

        /// <summary>
        /// ObjectType and ObjectID name the item that owns these settings.
        /// </summary>
        ObjectType ObjectType { get; }
        /// <summary>
        /// determines wether or not to overrid the Authentication settings of the base configuration
        /// </summary>
        bool OverrideBaseAuthenticationSettings { get; }

        /// <summary>
        /// determines wether or not to overrid the CustomEndPoint settings of the base configuration
        /// </summary>
        bool OverrideBaseCustomEndPointSettings { get; }

        /// <summary>
        /// determines wether or not to overrid the RequestTimeOut settings of the base configuration
        /// </summary>
        bool OverrideBaseRequestTimeOutSettings { get; }

        /// <summary>
        /// Request Timeout in minutes. 0 means no timeout
        /// </summary>
        long RequestTimeout { get; }

        /// <summary>
        /// RMDescription is a description text kept as stored.
        /// </summary>
        string RMDescription { get; }

        /// <summary>
        /// Selected Contract
        /// </summary>
        string SelectedContract { get; }

        /// <summary>
        /// Selected End Point
        /// </summary>
        string SelectedEndPoint { get; }

        /// <summary>
        /// Selected Method
        /// </summary>
        string SelectedMethod { get; }

        /// <summary>
        /// Service Location
        /// </summary>
        string ServiceLocation { get; }

        /// <summary>
        /// ServiceLocationID goes with ServiceLocation.
        /// </summary>
        long ServiceLocationID { get; }
        /// <summary>
        /// Determines wether or not authentication should be when calling the service
        /// </summary>
        bool UseAuthentication { get; }

        /// <summary>
        /// determines wether or not to use the custom end point provided here or the endpoint from the WSDL
        /// </summary>
        bool UseCustomEndPoint { get; }
        /// <summary>
        /// Determine whether the task shoul dtimeout after a certian amount of time or run indefinetly
        /// </summary>
        bool UseRequestTimeout { get; }

        /// <summary>
        /// Username in the form of domain\username for network or localmachine\username for machine level accounts
        /// </summary>
        string WSDLUsername { get; }
        /// <summary>
        /// gets the webservice XML settings as a formatted string with a schema declaration, standard declaration and a root note of WebService
        /// </summary>
        /// <param name="datasourceName">datasource name to use for web service info</param>
        /// <returns></returns>
        string GetConfigurationXMLString(string datasourceName);
        /// <summary>
        /// Returns the stored password as plain text; do not log or cache it.
        /// </summary>
        string GetPlainTextPassword();
    }
}
