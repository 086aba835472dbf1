using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using Meldanix.Types;
using Meldanix.Logging;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Service Client Factory
    /// </summary>
    public static class ServiceClientFactory
    {
        #region Fields
        private static ServiceClientType type;
        private static string url;

        private static object lockObject;
        private static readonly ConcurrentDictionary<string, bool> serviceHosts = new ConcurrentDictionary<string, bool>( StringComparer.OrdinalIgnoreCase );

        #endregion //Fields

        #region Static Methods

        /// <summary>
        /// initializes static ServiceClientFactory
        /// </summary>
        static ServiceClientFactory()
        {
            lockObject = new object();
            try
            {
                if (ServiceClientConfiguration.Instance.AllowAllSSLCertificates)
                {
                    // Any certificate is accepted from the hosts of the service URLs this factory makes clients for;
                    // every other connection of the process keeps the usual validation.
                    ServicePointManager.ServerCertificateValidationCallback = delegate( Object obj, X509Certificate cert,
                                                                       X509Chain chain,
                                                                       SslPolicyErrors errors )
                    {
                        WebRequest request = obj as WebRequest;
                        return errors == SslPolicyErrors.None || (request != null && serviceHosts.ContainsKey( request.RequestUri.Host ));
                    };
                }

                // Stash away some information from ServiceClientConfiguration.instance for performance
                type = ServiceClientConfiguration.Instance.ServiceClientType;
                url = ServiceClientConfiguration.Instance.Url;
                if (type == ServiceClientType.Remoting)
                {
                    if (!url.EndsWith( ".rem", StringComparison.OrdinalIgnoreCase ))
                    {
                        if (url.EndsWith( "/", StringComparison.OrdinalIgnoreCase ) || url.EndsWith( ".asmx", StringComparison.OrdinalIgnoreCase ))
                        {
                            url = url.Substring( 0, url.LastIndexOf( "/" ) ) + "/service.rem";
                        }
                        else
                        {
                            url = url + "/service.rem";
                        }
                    }
                }
                else if (type == ServiceClientType.Soap && !url.EndsWith( ".asmx", StringComparison.OrdinalIgnoreCase ))
                {
                    if (url.EndsWith( "/", StringComparison.OrdinalIgnoreCase ) || url.EndsWith( ".rem", StringComparison.OrdinalIgnoreCase ))
                    {
                        url = url.Substring( 0, url.LastIndexOf( "/" ) ) + "/service.asmx";
                    }
                    else
                    {
                        url = url + "/service.asmx";
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Gets the type of the ServiceClient.
        /// </summary>
        /// <value>The type of the ServiceClient.</value>
        public static ServiceClientType ServiceClientType { get { return type; } }
        /// <summary>
        /// Gets the OnBase services Url.
        /// </summary>
        /// <value>The OnBase services url.</value>
        public static string Url { get { return url; } }

        private static Assembly CurrentDomain_AssemblyResolve( object sender, ResolveEventArgs args )
        {
            return null;
        }

        /// <summary>
        /// Gets the service client.
        /// </summary>
        /// <param name="clientState">Configuration settings.</param>
        /// <param name="OBToken">String used to authenticate the user in forwarding scenarios.</param>
        /// <returns></returns>
        public static IServiceClientInternal GetServiceClient( ClientState clientState, string OBToken = "" )
        {
            return GetServiceClient( Url, ServiceClientType, clientState, OBToken );
        }

        /// <summary>
        /// Gets the SOAP service client that supports forwarding and logging.
        /// </summary>
        /// <param name="clientState">Configuration settings.</param>
        /// <param name="OBToken">String used to authenticate the user in forwarding scenarios.</param>
        /// <returns></returns>
        public static SoapServiceClient GetForwardingSoapServiceClient( ClientState clientState, string OBToken = "" )
        {
            string soapUrl = Url;
            if (soapUrl.EndsWith( ".rem", StringComparison.InvariantCultureIgnoreCase ))
            {
                soapUrl = soapUrl.Substring( 0, soapUrl.Length - 3 ) + "asmx";
            }
            return GetServiceClient( soapUrl, ServiceClientType.Soap, true, clientState, OBToken ) as SoapServiceClient;
        }


        /// <summary>
        /// Gets the service client specifying if the service is doing forwarding (which enables transcational logging).
        /// </summary>
        /// <param name="isForwarding">if set to <c>true</c> [is forwarding].</param>
        /// <param name="clientState">Configuration settings.</param>
        /// <param name="OBToken">Token used to authenticate users when forwarding.</param>
        /// <returns></returns>
        public static IServiceClientInternal GetServiceClient( bool isForwarding,  ClientState clientState, string OBToken = "" )
        {
            return GetServiceClient( Url, ServiceClientType, isForwarding, clientState, OBToken );
        }

        /// <summary>
        /// Gets the service client base on URL and type of client.
        /// </summary>
        /// <param name="url">The service URL (ex: "http://servername/onbase60/onbaseservices")</param>
        /// <param name="type">The service type.</param>
        /// <param name="clientState">Configuration settings.</param>
        /// <param name="OBToken">Token used to validate users when forwarding.</param>
        /// <returns></returns>
        public static IServiceClientInternal GetServiceClient( string url, ServiceClientType type, ClientState clientState, string OBToken = "" )
        {
            return GetServiceClient( url, type, false, clientState, OBToken );
        }

        private static IServiceClientInternal GetServiceClient( string url, ServiceClientType type, bool isForwarding, ClientState clientState, string OBToken = "" )
        {
            Uri serviceUri;
            if (Uri.TryCreate( url, UriKind.Absolute, out serviceUri ))
            {
                serviceHosts[serviceUri.Host] = true;
            }
            switch (type)
            {
                case ServiceClientType.Local:
                    return new LocalServiceClient();
                case ServiceClientType.Remoting:
                    return GetRemotingServiceClient( url, isForwarding, OBToken );
                case ServiceClientType.Soap:
                    SoapServiceClient ssc = ServiceClientConfiguration.Instance.AllowOptimizedServicePipeline ?
                        OptimizedSoapServiceClient.GetServiceClient( url, clientState, OBToken ) :
                        SoapServiceClient.GetServiceClient( url, clientState, OBToken );
                    if (ssc != null)
                    {
                        if (ServiceClientConfiguration.Instance.ExecutionTimeout.HasValue)
                        {
                            ssc.Timeout = ServiceClientConfiguration.Instance.ExecutionTimeout.Value;
                        }
                        else if (System.Diagnostics.Debugger.IsAttached)
                        {
                            ssc.Timeout = (int)TimeSpan.FromMinutes( 5 ).TotalMilliseconds; // 5 minutes
                        }
                    }
                    return ssc;
                default:
                    throw new InvalidOperationException( "Invalid Service Client Type: " + type.ToString() );
            }
        }

        private static string findDll()
        {
            string dll = findMeldanixServices( Directory.GetFiles( AppDomain.CurrentDomain.BaseDirectory, "*.dll", SearchOption.TopDirectoryOnly ) );
            if (String.IsNullOrEmpty( dll ))
            {
                dll = findMeldanixServices( Directory.GetFiles( AppDomain.CurrentDomain.RelativeSearchPath, "*.dll", SearchOption.TopDirectoryOnly ) );
            }
            return dll;
        }

        private static string findMeldanixServices( IEnumerable<string> dlls )
        {
            foreach (string dll in dlls)
            {
                if (dll.EndsWith( "Meldanix.Services.dll", StringComparison.OrdinalIgnoreCase ))
                {
                    return dll;
                }
            }
            return null;
        }

        //!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!
        // Remoting
        //!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!

        private static IServiceClientInternal GetRemotingServiceClient( string url, bool isForwarding, string OBToken = "" )
        {
            InitChannel();

            IServiceClientInternal isci = (IServiceClientInternal)Activator.GetObject( typeof(IServiceClientInternal), url );
            IDictionary dictionary = ChannelServices.GetChannelSinkProperties( isci );
            WindowsIdentity.GetCurrent();

            dictionary["credentials"] = CredentialCache.DefaultCredentials;
            dictionary["Meldanix_IsForwarding"] = isForwarding;
            isci.OB_Token = OBToken;
            return new RemotingServiceClient( isci, isForwarding );
        }

        private static void InitChannel()
        {
            lock (lockObject)
            {
                if (ChannelServices.GetChannel( "OnBaseHttpChannel" ) == null)
                {
                    // We use this property to override the next sink chain and force the use of the formatter to be used,
                    // regardless of the protocol used to connect to the server.
                    // Although we could use the binary formatter that is provided by default remoting, using this approach
                    // gives us the configuration advantages of "version bridging" within remoting.
                    BinaryClientFormatterSinkProvider formatterSinkProvider = new BinaryClientFormatterSinkProvider();
                    // Add the security sink provider to include credentials
                    formatterSinkProvider.Next = new SecurityClientChannelSinkProvider();
                    formatterSinkProvider.Next.Next = new ForwardingClientChannelSinkProvider();

                    HttpClientChannel remotingChannel = new HttpClientChannel( "OnBaseHttpChannel", formatterSinkProvider);
                    ChannelServices.RegisterChannel( remotingChannel, false );
                }
            }
        }
        #endregion //Methods
    }
}
