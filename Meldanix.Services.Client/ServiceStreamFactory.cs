using System.IO;
using Meldanix.Public;
using Meldanix.Types;
using ServiceStream = Meldanix.Types.ServiceStream;

namespace Meldanix.Services.Client
{
    public class ServiceStreamFactory
    {
        #region Methods

        /// <summary>
        /// factory method for getting service stream
        /// </summary>
        /// <param name="serviceClient"></param>
        /// <param name="sessionId"></param>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public static Stream GetServiceStream(IServiceClient serviceClient, string sessionId, System.Guid fileId)
        {
            return new ServiceStream(serviceClient, sessionId, fileId, ServiceClientConfiguration.Instance.BufferSize);
        }


        #endregion //Methods
    }
}
