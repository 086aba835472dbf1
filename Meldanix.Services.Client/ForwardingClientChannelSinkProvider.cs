/*
 * Adds a sink to a .NET Remoting client channel chain that marks outgoing requests when the
 * calling thread is serving an ASP.NET request. CreateSink asks the next provider for its sink and
 * wraps it. The wrapper adds the headers on both the synchronous and the asynchronous request
 * paths, then passes each call, stream request and response on unchanged.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Web;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// The last provider of the client chain, before the transport the channel adds: when a
    /// request is made while serving a web request (a web server forwarding its user's call), its
    /// sink marks the request as forwarded (Meldanix_IsForwarded, which the server's security
    /// sink reads) and adds the Forwarded header naming the original caller.
    /// </summary>
    internal class ForwardingClientChannelSinkProvider : IClientChannelSinkProvider
    {
        private const string IS_FORWARDED_HEADER = "Meldanix_IsForwarded";

        private IClientChannelSinkProvider _next;

        public IClientChannelSinkProvider Next
        {
            get { return _next; }
            set { _next = value; }
        }

        public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
        {
            // Without a next provider there is no sink to wrap, so chain construction fails here.
            if (_next == null)
            {
                throw new InvalidOperationException("Cannot create new sink, ForwardingClientChannelSinkProvider requires the next sink provider.");
            }
            // Each sink wraps exactly one sink from the next provider, so the order of the sinks
            // follows the order of the providers.
            return new ForwardingClientChannelSink(_next.CreateSink(channel, url, remoteChannelData));
        }

        private class ForwardingClientChannelSink : IClientChannelSink
        {
            private readonly IClientChannelSink _nextSink;

            internal ForwardingClientChannelSink(IClientChannelSink nextSink)
            {
                _nextSink = nextSink;
            }

            public IClientChannelSink NextChannelSink
            {
                get { return _nextSink; }
            }

            public IDictionary Properties
            {
                get { return _nextSink.Properties; }
            }

            public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream,
                out ITransportHeaders responseHeaders, out Stream responseStream)
            {
                addForwardedHeaders(requestHeaders);
                _nextSink.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
            }

            public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
            {
                addForwardedHeaders(headers);
                _nextSink.AsyncProcessRequest(sinkStack, msg, headers, stream);
            }

            public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
            {
                // The response is only handed up the sink stack; headers are added to requests
                // alone.
                sinkStack.AsyncProcessResponse(headers, stream);
            }

            public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
            {
                // No headers are added here; they are set when the message itself is processed.
                return _nextSink.GetRequestStream(msg, headers);
            }

            private static void addForwardedHeaders(ITransportHeaders headers)
            {
                // HttpContext.Current is non-null only on a thread handling a web request, so
                // calls from any other context go out unmarked.
                HttpContext context = HttpContext.Current;
                if (context == null || headers == null)
                {
                    return;
                }
                headers[IS_FORWARDED_HEADER] = "true";
                // The value is built from the incoming web request, identifying the caller the web
                // server acts for.
                headers[HttpHeaderUtility.Constants.FORWARDED] = HttpHeaderUtility.CreateForwardedHeaderValue(context.Request);
            }
        }
    }
}
