using System;
using System.Net;
using static Meldanix.Workflow.Tasks.Actions.CallWCFService.TaskConfiguration;

namespace Meldanix.WorkView.XmlDataMapping;

/// <summary>
/// Properties used for setting up and configuring a WCF service to be called.
/// </summary>
public interface IWcfServiceProperties
{
    /// <summary>
    /// NetworkCredential to be used when authenticating.
    /// </summary>
    NetworkCredential AuthCredentials { get; }

    /// <summary>
    /// ID of the External Configuration that holds the web service's XML configuration.
    /// </summary>
    long ConfigurationID { get; }

    /// <summary>
    /// Service's ContractName
    /// </summary>
    string ContractName { get; }

    /// <summary>
    /// Custom Endpoint for the service, if any.
    /// </summary>
    string CustomEndPoint { get; }

    /// <summary>
    /// Name of the service's Endpoint, as defined in the service's configuration.
    /// </summary>
    string EndPointName { get; }

    /// <summary>
    /// Metadata protocol used by the service.
    /// </summary>
    ServiceMetadataProtocol MetadataProtocol { get; }

    /// <summary>
    /// Name of the method to be called on the service.
    /// </summary>
    string MethodName { get; }

    /// <summary>
    /// Length of time to wait for the server to respond to requests; specified in milliseconds.
    /// </summary>
    long? RequestTimeout { get; }

    /// <summary>
    /// The location of the service
    /// </summary>
    Uri ServiceLocation { get; }

    /// <summary>
    /// Indicates whether or not to use a Custom Endpoint.
    /// </summary>
    bool UseCustomEndPoint { get; }

    /// <summary>
    /// The service's XML configuration.
    /// </summary>
    string XmlConfigurationString { get; }
}
