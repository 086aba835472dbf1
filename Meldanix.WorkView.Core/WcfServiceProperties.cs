using System;
using System.Net;
using System.ServiceModel.Description;
using Meldanix.Workflow;
using Meldanix.WorkView.Providers;
using Meldanix.Workflow.Providers;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Object to wrap configuration items used for a WCF service call
    /// </summary>
    public class WcfServiceProperties : Meldanix.WorkView.XmlDataMapping.IWcfServiceProperties
    {

        private readonly ISession _session;
        private readonly IWsdlInfo _wsdlInfo;
        private readonly IWsdlInfoProvider _wsdlInfoProvider;
        private readonly ILegacyWorkView _legacyWorkView;
        #region Constructor

        /// <summary>
        /// The constructor
        /// </summary>
        public WcfServiceProperties(ISession session, IWsdlInfo wsdlInfo, IWsdlInfoProvider wsdlInfoProvider, ILegacyWorkView legacyWorkView, IWebServiceInfoProvider webServiceInfoProvider)
        {
            _session = session;
            _wsdlInfo = wsdlInfo;
            _legacyWorkView = legacyWorkView;
            _wsdlInfoProvider = wsdlInfoProvider;
            // Authentication, endpoint and timeout settings are each resolved through their own
            // inheritance chain before the location is checked.
            setAuthenticationProperties();
            setEndpointProperties();
            setRequestTimeOutProperties();
            setXmlString();
            // A ServiceLocationID other than 0 takes precedence over the inline ServiceLocation
            // string.
            if (_wsdlInfo.ServiceLocationID != 0)
            {
                IWebServiceInfo serviceLocation = webServiceInfoProvider.GetWebServiceInfo(_session.DataSourceName, _wsdlInfo.ServiceLocationID);
                if (serviceLocation == null || String.IsNullOrEmpty(serviceLocation.WsdlLocation))
                {
                    throw new Exception("The Service Location is not configured for the WCF Service.");
                }
                // The Uri constructor throws UriFormatException when the stored location is not a
                // valid absolute URI.
                ServiceLocation = new Uri(serviceLocation.WsdlLocation);
            }
            else
            {
                if (String.IsNullOrEmpty(_wsdlInfo.ServiceLocation))
                {
                    throw new Exception("The Service Location is not configured for the WCF Service.");
                }
                ServiceLocation = new Uri(_wsdlInfo.ServiceLocation);
            }
            MetadataProtocol = _wsdlInfo.MetaDataProtocol;
            ContractName = wsdlInfo.SelectedContract;
            EndPointName = wsdlInfo.SelectedEndPoint;
            MethodName = wsdlInfo.SelectedMethod;
        }
        #endregion

        #region Private Methods

        private void setAuthenticationProperties()
        {
            var info = _wsdlInfo;
            // Base configurations are followed until one overrides these settings or has no base;
            // a cycle of base IDs would never end this loop.
            while (info.BaseConfigID != 0 && !info.OverrideBaseAuthenticationSettings)
            {
                info = _wsdlInfoProvider.FromID(_session.DataSourceName, info.BaseConfigID);
            }
            if (info.UseAuthentication)
            {
                // Credentials come from whichever configuration in the chain actually supplied the
                // authentication settings.
                AuthCredentials = _legacyWorkView.Wcf_GetNetworkCredential(info.WSDLUsername, info.GetPlainTextPassword());
            }
        }

        private void setEndpointProperties()
        {
            var info = _wsdlInfo;
            while (info.BaseConfigID != 0 && !info.OverrideBaseCustomEndPointSettings)
            {
                info = _wsdlInfoProvider.FromID(_session.DataSourceName, info.BaseConfigID);
            }
            // When custom endpoints are off, UseCustomEndPoint remains false and CustomEndPoint
            // remains null.
            if (info.UseCustomEndPoint)
            {
                UseCustomEndPoint = true;
                CustomEndPoint = info.CustomEndPoint;
            }
        }

        private void setRequestTimeOutProperties()
        {
            var info = _wsdlInfo;
            while (info.BaseConfigID != 0 && !info.OverrideBaseRequestTimeOutSettings)
            {
                info = _wsdlInfoProvider.FromID(_session.DataSourceName, info.BaseConfigID);
            }
            // When no timeout is configured, RequestTimeout stays null.
            if (info.UseRequestTimeout)
            {
                RequestTimeout = info.RequestTimeout;
            }
        }

        private void setXmlString()
        {
            // The configuration XML always comes from this configuration itself and never from a
            // base configuration.
            XmlConfigurationString = _wsdlInfo.GetConfigurationXMLString(_session.DataSourceName);
        }
        #endregion

        #region IWcfServiceProperties implementation
        /// <summary>
        /// Gets the wsdl info ID of this call
        /// </summary>
        public long ConfigurationID
        {
            // Used as the proxy cache key, so configurations that share an ID within a data source
            // share a proxy assembly and endpoint.
            get { return _wsdlInfo.ID; }
        }

        /// <summary>
        /// Gets the URI of the service location
        /// </summary>
        public Uri ServiceLocation { get; private set; }

        /// <summary>
        /// Gets the Service Metadata Protocol that should be used to download the metadata
        /// </summary>
        public Meldanix.Workflow.Tasks.Actions.CallWCFService.TaskConfiguration.ServiceMetadataProtocol MetadataProtocol { get; private set; }

        /// <summary>
        /// Gets the authentication to pass into the service for metadata download
        /// </summary>
        public NetworkCredential AuthCredentials { get; private set; }

        /// <summary>
        /// Gets the contract name that will be processed for the call
        /// </summary>
        public string ContractName { get; private set; }

        /// <summary>
        /// Gets the end point name that will be processed for the call
        /// </summary>
        public string EndPointName { get; private set; }

        /// <summary>
        /// Gets the method name that will be processed for the call
        /// </summary>
        public string MethodName { get; private set; }

        /// <summary>
        /// Gets the request timeout amount
        /// </summary>
        public long? RequestTimeout { get; private set; }

        /// <summary>
        /// Gets whether the call should replace the old end point with the custom end point provided
        /// </summary>
        public Boolean UseCustomEndPoint { get; private set; }

        /// <summary>
        /// Gets the URI of the custom end point
        /// </summary>
        public String CustomEndPoint { get; private set; }

        /// <summary>
        /// Gets the XML configuration file that will be used for this call.
        /// </summary>
        public string XmlConfigurationString { get; private set; }

        #endregion

    }
}
