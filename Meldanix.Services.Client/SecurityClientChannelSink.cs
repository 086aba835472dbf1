/*
 * A .NET remoting client sink that wraps the next sink in the chain. Its constructor sets the next
 * sink's useDefaultCredentials property, and after that every call is passed on unchanged:
 * synchronous messages, asynchronous requests and request streams go down to the next sink, and
 * asynchronous responses go back up the sink stack.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// The client sink SecurityClientChannelSinkProvider puts before the transport: it has the
    /// transport send the caller's default (Windows) credentials with each request, and passes
    /// every message on unchanged.
    /// </summary>
    internal class SecurityClientChannelSink : IClientChannelSink
    {
        private readonly IClientChannelSink _nextSink;

        internal SecurityClientChannelSink(IClientChannelSink nextSink)
        {
            // Every member dereferences _nextSink, so a missing sink fails here rather than on the
            // first call.
            if (nextSink == null)
            {
                throw new ArgumentNullException("nextSink");
            }
            _nextSink = nextSink;
            // A sink without properties gets no credentials flag, but calls still pass through.
            if (_nextSink.Properties != null)
            {
                _nextSink.Properties["useDefaultCredentials"] = true;
            }
        }

        public IClientChannelSink NextChannelSink
        {
            get { return _nextSink; }
        }

        public IDictionary Properties
        {
            // This returns the next sink's own dictionary, so the flag set above also shows
            // through this sink.
            get { return _nextSink.Properties; }
        }

        public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream,
            out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            _nextSink.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
        }

        public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            _nextSink.AsyncProcessRequest(sinkStack, msg, headers, stream);
        }

        public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
        {
            // Responses travel back toward the caller through the sink stack, not through
            // _nextSink.
            sinkStack.AsyncProcessResponse(headers, stream);
        }

        public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
        {
            return _nextSink.GetRequestStream(msg, headers);
        }
    }
}
