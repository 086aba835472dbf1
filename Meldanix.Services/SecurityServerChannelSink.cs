/*
 * Server remoting channel sink that copies the Meldanix_IsForwarded transport header into the
 * shared forwarded-request flag, then passes the message to the next sink. ProcessMessage reads
 * the header, pushes this sink on the stack and delegates synchronously. Response calls then come
 * back to this sink through the stack. GetResponseStream resets the flag before the response
 * stream is returned, so a request's value does not outlast its response.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using Meldanix.Core;
using Meldanix.Logging;
using IMessage = System.Runtime.Remoting.Messaging.IMessage;

namespace Meldanix.Services
{
	internal class SecurityServerChannelSink : IServerChannelSink
	{
		#region Member Variables

		private IServerChannelSink _nextSink;

		#endregion

		#region Public Methods

		internal SecurityServerChannelSink(IServerChannelSink nextSink)
		{
			if (nextSink == null)
			{
				throw new ArgumentNullException("nextSink");
			}
			_nextSink = nextSink;
		}

		#endregion

		#region IServerChannelSink Members

		public void AsyncProcessResponse(
			IServerResponseChannelSinkStack sinkStack,
			object state,
			IMessage msg,
			ITransportHeaders headers,
			Stream stream)
		{
			sinkStack.AsyncProcessResponse(msg, headers, stream);
		}

		public Stream GetResponseStream(
			IServerResponseChannelSinkStack sinkStack,
			object state,
			IMessage msg,
			ITransportHeaders headers)
		{
			ForwardedHeaderHelperIntenal.Clear();
			return sinkStack.GetResponseStream(msg, headers);
		}

		public IServerChannelSink NextChannelSink
		{
			get { return _nextSink; }
		}

		public ServerProcessing ProcessMessage(
			IServerChannelSinkStack sinkStack,
			IMessage requestMsg,
			ITransportHeaders requestHeaders,
			Stream requestStream,
			out IMessage responseMsg,
			out ITransportHeaders responseHeaders,
			out Stream responseStream)
		{
			processHeaders(requestHeaders);
			// With null state, this entry makes the sink stack route the response calls back to
			// this sink.
			sinkStack.Push(this, null);
			return _nextSink.ProcessMessage(
				sinkStack, requestMsg, requestHeaders, requestStream,
				out responseMsg, out responseHeaders, out responseStream);
		}

		private void processHeaders(ITransportHeaders requestHeaders)
		{
			if (requestHeaders != null)
			{
				try
				{
					ForwardedHeaderHelperIntenal.ProcessHeader(
						requestHeaders["Meldanix_IsForwarded"] as string);
				}
				catch (Exception ex)
				{
					// If reading the header fails, the flag is set to false so the request counts
					// as not forwarded. The error is logged and not rethrown, so processing goes
					// on.
					ForwardedHeaderHelperIntenal.Clear();
					ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
				}
			}
		}

		public IDictionary Properties
		{
			get { return null; }
		}

		#endregion
	}
}
