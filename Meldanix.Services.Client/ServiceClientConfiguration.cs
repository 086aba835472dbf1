using Meldanix.Types;
using System;
using System.Configuration;
using System.Globalization;
using System.Collections.Generic;
using System.Web.Configuration;
using System.Xml;

namespace Meldanix.Services.Client
{
    public class ServiceClientConfiguration : ConfigurationSection
    {
        #region Fields

        private const int DEFAULT_EXECUTION_TIMEOUT = 100000; // 100 Seconds
        private static int _executionTimeoutInMilliseconds;
        private static readonly ServiceClientConfiguration _instance;
        private bool _alwaysThrowServiceExceptions = true;
        private readonly List<ServiceLocation> _elements = new List<ServiceLocation> ();
        private readonly List<Type> _diagnosticsLoggers = new List<Type> { typeof( Meldanix.Logging.ClientDiagnosticsLogger ) };
        private string _url;

        #endregion //Fields
        #region Static

        static ServiceClientConfiguration()
        {
            _instance = (ServiceClientConfiguration)ConfigurationManager.GetSection( "Meldanix.Services.Client" ) ?? new ServiceClientConfiguration();
            if (_instance.ExecutionTimeout == 0)
            {
                HttpRuntimeSection webConfigSection = ConfigurationManager.GetSection( "system.web/httpRuntime" ) as HttpRuntimeSection;
                if (webConfigSection != null)
                {
                    var webConfigMilliseconds = (int)webConfigSection.ExecutionTimeout.TotalMilliseconds;
                    _executionTimeoutInMilliseconds = Math.Max( DEFAULT_EXECUTION_TIMEOUT, webConfigMilliseconds );
                }
                else
                {
                    _executionTimeoutInMilliseconds = DEFAULT_EXECUTION_TIMEOUT;
                }
            }
        }

        public static ServiceClientConfiguration Instance
        {
            get
            {
                return ServiceClientConfiguration._instance;
            }
        }

        #endregion //Static

        #region Overrides

        protected override void DeserializeElement( XmlReader reader, bool serializeCollectionKey )
        {
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (String.Compare( reader.Name, "ApplicationServer", true, CultureInfo.InvariantCulture) == 0)
                        {
                            if (reader.MoveToAttribute( "Url" ))
                            {
                                this.Url = reader.Value;
                            }

                            if (reader.MoveToAttribute( "ServiceClientType" ))
                            {
                                ServiceClientType = (ServiceClientType)Enum.Parse( typeof( ServiceClientType ), reader.Value, true );
                            }
                        }
                        else if (String.Compare( reader.Name, "StreamingSettings", true, CultureInfo.InvariantCulture) == 0)
                        {
                            int bufferSize;
                            if (reader.MoveToAttribute( "BufferSize" ) && int.TryParse( reader.Value, out bufferSize ))
                            {
                                BufferSize = bufferSize;
                            }
                        }
                        else if (string.Compare( reader.Name, "AllowAllSSLCertificates", true, CultureInfo.InvariantCulture) == 0)
                        {
                            bool sslEnabled;
                            if (reader.MoveToAttribute( "Enabled" ) && bool.TryParse( reader.Value, out sslEnabled ))
                            {
                                AllowAllSSLCertificates = sslEnabled;
                            }
                        }
                        else if (String.Compare( reader.Name, "ServiceLocations", true, CultureInfo.InvariantCulture) == 0)
                        {
                            ReadServiceLocations( reader );
                        }
                        else if (string.Compare( reader.Name, "loggers", true, CultureInfo.InvariantCulture) == 0)
                        {
                            readDiagnosticsLoggers( reader );
                        }
                        else if (String.Compare( reader.Name, "OptimizedServicePipeline", true, CultureInfo.InvariantCulture ) == 0)
                        {
                            bool optimizedPipelineEnabled;
                            if (reader.MoveToAttribute( "Enabled" ) && bool.TryParse( reader.Value, out optimizedPipelineEnabled ))
                            {
                                AllowOptimizedServicePipeline = optimizedPipelineEnabled;
                            }
                        }
                        else
                        {
                            int seconds;
                            if (String.Equals( reader.Name, "RequestTimeoutSeconds", StringComparison.OrdinalIgnoreCase ) &&
                                reader.MoveToAttribute( "Value" ) && int.TryParse( reader.Value, out seconds ))
                            {
                                ExecutionTimeout = Math.Max( DEFAULT_EXECUTION_TIMEOUT, seconds * 1000 );
                            }
                        }
                        break;
                    case XmlNodeType.EndElement:
                        break;
                }
            }
        }

        private void ReadServiceLocations( XmlReader reader )
        {
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (String.Compare( reader.Name, "add", true, CultureInfo.InvariantCulture) == 0)
                        {
                            _elements.Add( new ServiceLocation( reader ) );
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals( "ServiceLocations", StringComparison.InvariantCultureIgnoreCase ))
                        {
                            return;
                        }
                        break;
                }
            }
        }

        private void readDiagnosticsLoggers( XmlReader reader )
        {
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (string.Compare( reader.Name, "add", true, CultureInfo.InvariantCulture) == 0)
                        {
                            reader.MoveToAttribute( "type" );
                            Type type = Type.GetType( reader.Value );
                            bool alreadyExists = false;
                            foreach (Type existingLogger in _diagnosticsLoggers)
                            {
                                if (existingLogger == type)
                                {
                                    alreadyExists = true;
                                }
                            }

                            if (!alreadyExists)
                            {
                                _diagnosticsLoggers.Add( type );
                            }
                        }
                        else if (string.Compare( reader.Name, "remove", true, CultureInfo.InvariantCulture) == 0)
                        {
                            reader.MoveToAttribute( "type" );
                            Type type = Type.GetType( reader.Value );
                            for (int i = _diagnosticsLoggers.Count - 1; i >= 0; --i)
                            {
                                if (_diagnosticsLoggers[i] == type)
                                {
                                    _diagnosticsLoggers.RemoveAt( i );
                                }
                            }
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals( "loggers", StringComparison.InvariantCultureIgnoreCase ))
                        {
                            return;
                        }
                        break;
                }
            }
        }

        #endregion //Overrides
        #region Properties

        /// <summary>
        /// Gets or sets the Url.
        /// </summary>
        /// <value>The Url.</value>
        public string Url
        {
            get { return _url; }
            private set { _url = (value != null) ? value.Trim() : value; }
        }

        /// <summary>
        /// Gets the type of the ServiceClient.
        /// </summary>
        /// <value>The type of the ServiceClient.</value>
        public ServiceClientType ServiceClientType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the size of the buffer for the service stream.
        /// </summary>
        /// <value>
        /// The size of the buffer within the StreamingSettings element of the OnBase configuration
        /// </value>
        public Int32? BufferSize { get; private set; }

        /// <summary>
        /// Gets whether to allow connections with all SSL certificates.
        /// This is important if the configured HTTPS server does not have a trusted certificate.
        /// </summary>
        public bool AllowAllSSLCertificates { get; private set; }

        /// <summary>
        /// Indicates whether to allow the use of an OptimizedServiceClient.
        /// </summary>
        public bool AllowOptimizedServicePipeline { get; private set; }

        /// <summary>
        /// Gets the reqest timeout in milliseconds.
        /// </summary>
        /// <returns>The request timeout in milliseconds.</returns>
        /// <remarks>
        /// <para>The request timeout represents the length of time that the client will wait for a server 
        /// response.</para>
        /// <para>If the request timeout is less than the web.config <![CDATA[<httpRuntime requestTimeout>]]> 
        /// value, then the response will be returned but will not contain the expected data.</para>
        /// <para>The configuration setting of the client RequestTimeout should not be greater than the 
        /// web.config httpRuntime requestTimeout setting on the server. If it is in error, it should be greater 
        /// than or equal to the client's configured value.</para></remarks>
        public Int32? ExecutionTimeout
        {
            get 
            { 
                return _executionTimeoutInMilliseconds; 
            }
            private set
            {
                _executionTimeoutInMilliseconds = value ?? DEFAULT_EXECUTION_TIMEOUT;
            }
        }

        /// <summary>
        /// If a Service Client has been injected with a Service Exception, this property will describe whether
        /// or not to throw the given exception. This setting overrides the value found
        /// in the constructor.
        /// </summary>
        public bool AlwaysThrowServiceExceptions
        {
            get { return _alwaysThrowServiceExceptions; }
            set { _alwaysThrowServiceExceptions = value; }
        }

        /// <summary>
        /// Collection of ServiceLocations (ServiceProvider, name, ServiceLocationType, Url) for service clients.
        /// </summary>
        public List<ServiceLocation> ServiceLocations
        {
            get { return _elements; }
        }

        /// <summary>
        /// Collection of registered diagnostics loggers.
        /// </summary>
        public List<Type> DiagnosticsLoggers
        {
            get { return _diagnosticsLoggers; }
        }

        #endregion //Properties
    }
}
