using System;
using System.IO;
using System.Net;
using System.Net.Http.Headers;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;
using Meldanix.Logging;
using Meldanix.Integrations.Messaging.OffRamp;
using Meldanix.Integrations;

namespace Meldanix.Integrations.Messaging.Transport
{
	/// <summary>
	/// Simplified representation of a Soap message.
	/// </summary>
	public class SoapMessageResponse
	{
		/// <summary>
		/// Is this message representative of a soap fault.
		/// </summary>
		public bool IsFault { get; }

		/// <summary>
		/// Body of the SOAP message.
		/// </summary>
		public string Body { get; }

		/// <summary>
		/// Reason for the fault. This will be the fault string from soap faults.
		/// </summary>
		public string FaultReason { get; }

		/// <summary>
		/// Creates a new <see cref="SoapMessageResponse"/> object.
		/// </summary>
		/// <param name="message">Soap <see cref="Message"/> to wrap.</param>
		public SoapMessageResponse(Message message)
		{
			IsFault = message.IsFault;
			if (IsFault)
			{
				// int.MaxValue removes any size limit on reading the fault. Reading it consumes
				// the message, so Body stays null for faults.
				var fault = MessageFault.CreateFault(message, int.MaxValue);
				FaultReason = fault.Reason.ToString();
			}
			else
			{
				var bodyReader = message.GetReaderAtBodyContents();
				Body = bodyReader.ReadOuterXml();
			}
		}
	}

	/// <summary>
	/// WCF transport wrapper for a SOAP based service.
	/// </summary>
	public class SoapMessageTransport
	{
		private readonly MessageVersion _messageVersion;
		private readonly Uri _serviceUri;
		private readonly string _action;
		private bool _requiresAuthentication;
		private string _authUser;
		private string _authPassword;
		private WsdlServiceAuthenticationStyle _authStyle;

		/// <summary>
		/// Set to true to always send the Authorization header.
		/// </summary>
		public bool UsePreemptiveAuthentication { get; set; }

		/// <summary>
		/// Sets the timeout of the soap calls. Set to 0 to not override the default timeout.
		/// </summary>
		public long TimeoutSeconds { get; set; }

		/// <summary>
		/// Creates a new <see cref="SoapMessageTransport"/> object.
		/// </summary>
		/// <param name="messageVersion">Soap version being used to communicate with the target service.</param>
		/// <param name="location">The location of the target service (URI)</param>
		/// <param name="action">The soap action to use when calling the target service. The SoapAction is the equivelant to the SOAPAction header value.</param>
		public SoapMessageTransport(MessageVersion messageVersion, string location, string action)
		{
			_messageVersion = messageVersion;
			// This throws UriFormatException on a relative or malformed location, before any call
			// is made.
			_serviceUri = new Uri(location);
			_action = action;
		}

		/// <summary>
		/// Sets the authentication to use when calling the target service. By default, no authentication is required.
		/// </summary>
		/// <param name="user">Username to pass to the service.</param>
		/// <param name="pass">Password to use for authentication.</param>
		/// <param name="authStyle">How to pass the username/password to the service.</param>
		public void SetAuthentication(string user, string pass, WsdlServiceAuthenticationStyle authStyle)
		{
			// Authentication cannot be switched off again once set, for this instance.
			_requiresAuthentication = true;
			_authUser = user;
			_authPassword = pass;
			_authStyle = authStyle;
		}

		/// <summary>
		/// Calls the target service.
		/// </summary>
		/// <param name="payload">XML payload to make up the body of the request.</param>
		/// <returns>XML response from the service.</returns>
		/// <exception cref="ApplicationException">Thrown if there was a failure calling the service. On fault, the exception message will be set to the fault reason/string</exception>
		public SoapMessageResponse SendMessage(string payload)
		{
			var request = CreateMessage(payload);

			var channelFactory = CreateChannelFactory();

			var remoteEndpoint = new EndpointAddress(_serviceUri);
			IRequestChannel channel = null;
			try
			{
				channelFactory.Open();
				channel = channelFactory.CreateChannel(remoteEndpoint);
				channel.Open();

				Message response;
				// Preemptive auth applies only when authentication is set, and it adds the Basic
				// header itself whatever the configured style is.
				if (_requiresAuthentication && UsePreemptiveAuthentication)
				{
					response = SendRequestWithPreemptiveAuth(channel, request);
				}
				else
				{
					response = channel.Request(request);
				}
				return new SoapMessageResponse(response);
			}
			finally
			{
				// Close can throw on a faulted channel, so the channel and factory are aborted
				// instead when closing them is not possible.
				CloseOrAbort(channel);
				CloseOrAbort(channelFactory);
			}
		}

		private static void CloseOrAbort(ICommunicationObject communicationObject)
		{
			if (communicationObject == null)
			{
				return;
			}
			try
			{
				if (communicationObject.State == CommunicationState.Faulted)
				{
					communicationObject.Abort();
				}
				else
				{
					communicationObject.Close();
				}
			}
			catch (CommunicationException)
			{
				communicationObject.Abort();
			}
			catch (TimeoutException)
			{
				communicationObject.Abort();
			}
		}

		private ChannelFactory<IRequestChannel> CreateChannelFactory()
		{
			var binding = new CustomBinding();


			if (TimeoutSeconds > 0)
			{
				var timeout = TimeSpan.FromSeconds(TimeoutSeconds);
				binding.OpenTimeout = timeout;
				binding.SendTimeout = timeout;
				binding.ReceiveTimeout = timeout;
				binding.CloseTimeout = timeout;
			}

			// The order of binding elements matters to WCF: encoding first, then security if used,
			// with the transport always added last.
			binding.Elements.Add(new TextMessageEncodingBindingElement(_messageVersion, Encoding.UTF8));
			var transport = CreateTransport();
			// For example, 30 * 1024 * 1024 = 31457280 bytes, and a larger response fails to be
			// received.
			transport.MaxReceivedMessageSize = 30 * 1024 * 1024; // 30 MB

			if (_requiresAuthentication && _authStyle == WsdlServiceAuthenticationStyle.Wsse)
			{
				// WS-Security UserName over transport needs an https location, and
				// IncludeTimestamp is false so no wsu:Timestamp is sent.
				var security = SecurityBindingElement.CreateUserNameOverTransportBindingElement();
				security.IncludeTimestamp = false;
				binding.Elements.Add(security);
			}
			else if (_requiresAuthentication)
			{
				if (_authStyle == WsdlServiceAuthenticationStyle.HttpBasic ||
					_authStyle == WsdlServiceAuthenticationStyle.HttpBasicWithPreAuth)
				{
					transport.AuthenticationScheme = AuthenticationSchemes.Basic;
				}
			}

			binding.Elements.Add(transport);

			var channelFactory = new ChannelFactory<IRequestChannel>(binding);
			if (_requiresAuthentication)
			{
				channelFactory.Credentials.UserName.UserName = _authUser;
				channelFactory.Credentials.UserName.Password = _authPassword;
			}
			return channelFactory;
		}

		private Message CreateMessage(string payload)
		{
			var settings = new XmlReaderSettings();
			// DTDs are skipped rather than processed while the payload is parsed.
			settings.DtdProcessing = DtdProcessing.Ignore;
			var reader = XmlReader.Create(new StringReader(payload), settings);
			return Message.CreateMessage(_messageVersion, _action, reader);
		}

		private Message SendRequestWithPreemptiveAuth(IRequestChannel channel, Message message)
		{
			var contextChannel = channel as IContextChannel;
			if (!(channel is IContextChannel))
			{
				throw new Exception("Unable to get context from request channel");
			}
			// The scope makes the outgoing HTTP property apply only to the request sent inside
			// this block.
			using (var sender = new OperationContextScope(contextChannel))
			{
				var credentials = _authUser + ":" + _authPassword;
				var header = string.Format("Basic {0}",
					Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));
				var httpRequestProperties = new HttpRequestMessageProperty();
				httpRequestProperties.Headers[HttpRequestHeader.Authorization] = header;
				OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] =
					httpRequestProperties;

				return channel.Request(message);
			}
		}

		private HttpTransportBindingElement CreateTransport()
		{
			if (_serviceUri.Scheme == Uri.UriSchemeHttps)
			{
				return new HttpsTransportBindingElement();
			}

			if (_serviceUri.Scheme == Uri.UriSchemeHttp)
			{
				return new HttpTransportBindingElement();
			}

			// Only http and https are accepted, and any other scheme fails when the channel
			// factory is built.
			throw new ArgumentException(string.Format("Unsupported transport schema: {0}", _serviceUri.Scheme));
		}
	}
}
