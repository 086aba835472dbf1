using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol;
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Implementations;
using Meldanix.ThirdPartyConversionFramework.Subprocess;

namespace Meldanix.ThirdPartyConversionFramework
{
	/// <summary>
	/// Common interface for <see cref="TPCFFactory"/> which will be implemented in the worker process.
	/// </summary>
	internal interface ITPCFFactory
	{
		/// <summary> Gets the sub process dispatcher object. </summary>
		/// <returns> The subprocess dispatcher. </returns>
		Dispatcher GetDispatcher();

		/// <summary> Gets the client connection. </summary>
		/// <param name="connectionIdentifier"> Name of the message pipe connection. </param>
		/// <returns> Client connection object. </returns>
		IPacketTransportClient<TPCFMessage> GetClientConnection(string connectionIdentifier);

		/// <summary> Gets the server connection. </summary>
		/// <param name="connectionIdentifier"> Name of the message pipe connection. </param>
		/// <returns> Server connection object. </returns>
		IPacketTransportServer<TPCFMessage> GetServerConnection(string connectionIdentifier);
	}
}
