using System;
using System.ServiceModel;

namespace Meldanix.Common.DataCapture.Client
{
    /// <summary>
    /// A WCF connection to the data capture server: <see cref="Proxy"/> makes the calls,
    /// <see cref="ServiceModel"/> opens and closes the channel.
    /// </summary>
    public sealed class DataCaptureServiceClient : IDisposable
    {
        private readonly IDataCaptureService _proxy;
        private readonly ChannelFactory<IDataCaptureService> _ownFactory;

        /// <summary>
        /// With <paramref name="ownsFactory"/> the factory is closed with the client.
        /// </summary>
        internal DataCaptureServiceClient(ChannelFactory<IDataCaptureService> factory, bool ownsFactory)
        {
            _proxy = factory.CreateChannel();
            _ownFactory = ownsFactory ? factory : null;
        }

        public IDataCaptureService Proxy
        {
            get { return _proxy; }
        }

        public ICommunicationObject ServiceModel
        {
            get { return (ICommunicationObject)_proxy; }
        }

        /// <summary>
        /// A faulted channel cannot be closed, only aborted.
        /// </summary>
        public void Dispose()
        {
            if (ServiceModel.State == CommunicationState.Faulted)
                ServiceModel.Abort();
            else if (ServiceModel.State != CommunicationState.Closed)
                ServiceModel.Close();
            if (_ownFactory != null)
                _ownFactory.Abort();
        }
    }
}
