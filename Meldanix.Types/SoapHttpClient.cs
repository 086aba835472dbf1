using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;

using Meldanix.Types.ServiceReference;

namespace Meldanix.Types
{
	/// <summary>
	/// <para>
	/// Provides a wrapper around the Static Service SOAP API client. Any interaction with the Static Services via the SOAP API should
	/// utilize this wrapper in order to ensure HTTP header data is sent along with any SOAP messages.
	/// </para>
	/// <para>
	/// Any wrapper function added here <b>must be aligned</b> with the SOAP API body in the <see cref="ServiceSoap"/> class and <see cref="ServiceSoapClient"/> class. That
	/// means the function must wrap the exact signature and exact same connection logic. What this function adds is proper handling of
	/// request and response HTTP headers and enables cookie handling by making a copy of the <see cref="CookieContainer"/> accessible via a
	/// public property.
	/// </para>
	/// </summary>
    internal class SoapHttpClient : ServiceSoapClient
    {
		#region Fields
		/// <summary>
		/// Every channel access and invocation locks this object, so one client instance is used by
		/// one caller at a time.
		/// </summary>
		protected readonly object clientSync = new object();

        #endregion

        /// <summary>
        /// The binding's cookie setting and the AllowCookies property come from the same argument,
        /// so the setter and the binding agree.
        /// </summary>
        public SoapHttpClient(string url, bool allowCookies)
            : base(GetHttpBindingForEndpoint(url, allowCookies), new EndpointAddress(url))
        {
			AllowCookies = allowCookies;
		}

        #region Properties

        public CookieContainer CookieContainer
        {
            get
            {
				lock (clientSync)
				{
					var manager = this.InnerChannel.GetProperty<IHttpCookieContainerManager>();
					return manager?.CookieContainer;
				}
            }
            // When cookies are off, assigning a container does nothing and raises no error. When
            // they are on, a channel with no cookie manager throws.
            set
            {
                if (!AllowCookies)
                {
                    return;
                }

				lock (clientSync)
				{
					var manager = this.InnerChannel.GetProperty<IHttpCookieContainerManager>();
					if (manager == null)
					{
						throw new InvalidOperationException("No HttpCookieContainerManager property found on the channel.");
					}

					manager.CookieContainer = value;
				}
            }
		}

		/// <summary>
		/// Gets the collection of HTTP headers that are sent with the request.  
		/// </summary>
		public Dictionary<String, String> HttpRequestHeaders
        {
			get
			{
				lock (clientSync)
				{
					// This returns the inspector's shared dictionary, not a copy. The lock covers
					// only the read itself, not later changes to the dictionary.
					return CustomMessageInspector.HttpRequestHeaders;
				}
			}

		}
		/// <summary>
        /// Gets the collection of <see cref="MessageHeader"/>s that are sent with the request message.  
		/// </summary>
		public Dictionary<String, MessageHeader> RequestMessageHeaders
		{
			get
			{
				lock (clientSync)
				{
					return CustomMessageInspector.RequestMessageHeaders;
				}
			}
		}

		/// <summary>
		/// Gets or sets the amount of time to timeout a call in between the Request send and response receive.
		/// </summary>
		public int Timeout
		{
			get
			{
				lock (clientSync)
				{
					// Milliseconds are truncated to an int.
					return (int)InnerChannel.OperationTimeout.TotalMilliseconds;
				}
			}

			set
			{
				lock (clientSync)
				{
					InnerChannel.OperationTimeout = TimeSpan.FromMilliseconds(value);
				}
			}
		}

		/// <summary>
		/// Gets the URL of the static service endpoint this client was instantiated with.
		/// </summary>
		public String Url
		{
			get { return Endpoint.Address.Uri?.ToString() ?? string.Empty; }
		}

		private bool AllowCookies { get; }

		#endregion

		#region Methods

		protected IAsyncResult BeginInvoke(string methodName, object[] args, AsyncCallback callback, object state)
		{
			lock (clientSync)
			{
				return base.BeginInvoke(methodName, args, callback, state);
			}
		}

		protected object EndInvoke(string methodName, object[] args, IAsyncResult result)
		{
			lock (clientSync)
			{
				return base.EndInvoke(methodName, args, result);
			}
		}

		/// <summary>
		/// A null argument array throws before the lock is taken. Only Execute and Ping are routed,
		/// matched without regard to case. Execute receives the first argument as a string, which
		/// is null if it is not one.
		/// </summary>
		protected object[] Invoke(string methodName, object[] parameters)
		{
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}

			lock (clientSync)
			{
				switch (methodName?.ToUpperInvariant())
				{
					case "EXECUTE":
						return new object[] { ((ServiceSoap)this).Execute((parameters.FirstOrDefault() as string)) };
					case "PING":
						return new object[] { ((ServiceSoap)this).Ping() };
					default:
						throw new InvalidOperationException("The SOAP operation '" + methodName + "' is not supported.");
				}
			}
		}

		protected void InvokeAsync(string methodName, object[] parameters, SendOrPostCallback callback, object userState)
		{
			lock (clientSync)
			{
				base.InvokeAsync(methodName, parameters, callback, userState);
			}
		}

		/// <summary>
		/// Gets a configured instance of the static service HTTP binding complete with cookie management and custom header support as well as override HTTP handling.
		/// </summary>
		protected static BasicHttpBinding GetHttpBindingForEndpoint(String endpointUrl, bool allowCookies, int timeoutInMilliseconds = 100000)
		{
			Uri endpointUri = new Uri(endpointUrl);

			var basicHttpBinding = new BasicHttpBinding();
			if (endpointUri.Scheme == Uri.UriSchemeHttps)
			{
				basicHttpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
			}
			else if (endpointUri.Scheme != Uri.UriSchemeHttp)
			{
				throw new ArgumentException($"Unsupported service endpoint Uri scheme: {endpointUri.Scheme}.", "endpointUrl");
			}

			basicHttpBinding.AllowCookies = allowCookies;
			basicHttpBinding.MaxBufferSize = int.MaxValue;
			basicHttpBinding.MaxReceivedMessageSize = 2147483647;
			// Quotas and sizes are set to their maximum so that large XML payloads are not
			// rejected.
			basicHttpBinding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
			basicHttpBinding.TextEncoding = Encoding.UTF8;
			basicHttpBinding.UseDefaultWebProxy = true;
			basicHttpBinding.ReceiveTimeout = TimeSpan.FromMilliseconds(timeoutInMilliseconds);
			basicHttpBinding.SendTimeout = TimeSpan.FromMilliseconds(timeoutInMilliseconds);
			basicHttpBinding.OpenTimeout = TimeSpan.FromMilliseconds(timeoutInMilliseconds);
			basicHttpBinding.CloseTimeout = TimeSpan.FromMilliseconds(timeoutInMilliseconds);

			return basicHttpBinding;
		}

		#endregion
	}
}
