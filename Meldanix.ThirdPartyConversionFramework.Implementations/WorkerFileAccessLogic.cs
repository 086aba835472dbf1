using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol;
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces;
using System;

namespace Meldanix.ThirdPartyConversionFramework.Implementations
{
	/// <summary>
	/// Provides logic for a conversion subprocess to retrieve files from the server.
	/// Do not change any properties from the main thread once the file access operation is started.
	/// All change must be done before the first operation is called.
	/// </summary>
	public class WorkerFileAccessLogic : ITPCFFileAccessLogic
	{

		// *╔═══════════════════════════════════╗*
		// *║ Private and Internal Declarations ║*
		// *╚═══════════════════════════════════╝*

		/// <summary> Internal factory. </summary>
		private ITPCFFactory _factory;

		/// <summary>
		/// Sent with every request so the receiving side can locate the file; fixed for the life of
		/// this object.
		/// </summary>
		private long _conversionDiskGroupNum;

		private long _documentID;

		/// <summary>
		/// Gets or sets the _subprocess_connection id.
		/// This value is passed to worker processes as command line argument.
		/// It is used to discover the message pipe connection name between the worker process and the
		/// main UC thread.
		/// </summary>
		/// <value>
		/// The _subprocess_connection id.
		/// </value>
		private string _subprocessConnectionID;

		/// <summary>
		/// Gets or sets the timeout for worker process's connection to the main UC thread.
		/// </summary>
		/// <value>
		/// The timeout.
		/// </value>
		private TimeSpan _timeout;

		/// <summary> Logger object. </summary>
		private ITPCFLogger _logger;

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkerFileAccessLogic"/> class.
		/// Used only internally to initialize the object.
		/// </summary>
		/// <param name="factory"> The  factory to access services. </param>
		/// <param name="subprocessConnectionID"> Name of the .subprocess connection. </param>
		internal WorkerFileAccessLogic(ITPCFFactory factory, long conversionDiskGroupNum, long documentID, string subprocessConnectionID, TimeSpan timeout, ITPCFLogger logger)
		{
			// Values are captured once; the class expects them unchanged while a request is in
			// progress.
			_factory = factory;
			_conversionDiskGroupNum = conversionDiskGroupNum;
			_documentID = documentID;
			_subprocessConnectionID = subprocessConnectionID;
			_timeout = timeout;
			_logger = logger;
		}

		// *╔═══════════════╗*
		// *║ Public Method ║*
		// *╚═══════════════╝*

		/// <summary> Retries the file. </summary>
		/// <param name="fileIdentifier"> Identifier of the file. </param>
		/// <returns>Source data of file.</returns>
		public ISourceData GetSourceFile(string fileIdentifier)
		{
			ISourceData sourceData = null;
			try
			{
				_logger.LogInformation("Requesting file from worker process: " + fileIdentifier);
				// Connect to the main UC thread and request the file
				using (var clientConnection = _factory.GetClientConnection(_subprocessConnectionID))
				{
					// A false return means no pipe was reached within _timeout; throwing here
					// sends the failure through the outer catch so it is logged like any other
					// retrieval error.
					if (!clientConnection.Connect(_timeout))
					{
						throw new Exception("Could not connect to subworker: " + _subprocessConnectionID);
					}
					var messageCommunicationFactory = new RetrieveFileParameters()
					{
						FileIdentifier = fileIdentifier,
						ConversionDiskGroupNum = _conversionDiskGroupNum,
						DocumentID = _documentID
					};
					RetrieveFileResult response;
					try
					{
						// Blocks until the reply arrives. ExceptionFromWorker carries a failure
						// raised on the other side of the pipe, so it is logged separately from
						// transport errors such as the process having ended.
						response = MessageProtocolHelpler.SendReceiveMessage<RetrieveFileParameters, RetrieveFileResult>(clientConnection, messageCommunicationFactory);
					}
					catch (ExceptionFromWorker e)
					{
						_logger.LogError("Exception in worker process: " + e.Message);
						// Each inner catch logs and rethrows, so the outer catch logs the same
						// exception a second time.
						throw;
					}
					catch (Exception e)
					{
						_logger.LogError($"An error has occurred when communicating with the TPCFWorker process. The process may have terminated. Exception message: {e.Message}");
						throw;
					}
					sourceData = response.SourceData;
				}
			}
			catch (AggregateException e)
			{
				// Each inner exception is logged on its own, since the aggregate's own message
				// would not show their details.
				foreach (var innerException in e.InnerExceptions)
				{
					_logger.LogError(innerException);
				}
				throw;
			}
			catch (Exception fileRetrievalException)
			{
				_logger.LogError(fileRetrievalException);
				throw;
			}

			// Only reached when the exchange succeeded, so a null here can only come from
			// response.SourceData itself.
			return sourceData;
		}
	}
}
