using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.DataObjects;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol;
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces;
using System;

namespace Meldanix.ThirdPartyConversionFramework.Implementations
{
    /// <summary>
    /// Runs on a subworker. When called, communicates the 
    /// conversion logic requirements to the subprocess's callback 
    /// worker using the provided connection. They will then call 
    /// into the main app, which will call the subprocess's "Local" implementation. 
    /// Sends the result back.
    /// </summary>
    public class WorkerConversionLogic : ITPCFConversionLogic
    {
        /// <summary>
        /// Sends each conversion to a subprocess over a fresh client connection and waits for the
        /// reply.
        /// </summary>
        private ITPCFFactory _factory;
        private string _subprocessConnectionID;
        private TimeSpan _timeout;
        private ITPCFLogger _logger;

        internal WorkerConversionLogic(
            ITPCFFactory factory,
            string subprocessConnectionID,
            TimeSpan timeout,
            ITPCFLogger logger
        )
        {
            _factory = factory;
            _subprocessConnectionID = subprocessConnectionID;
            _timeout = timeout;
            _logger = logger;
        }

        /// <summary>
        /// Called from the <see cref="ConverterPluginBase"/> to perform 
        /// the document conversion. This class performs logic in the 
        /// worker appropriate to the parent framework's <see cref="ConvertDocument(IDocumentToConvert)"/> 
        /// implementation. In doing so, it performs IPC with the core 
        /// OnBase application so that it can fulfill its obligations 
        /// as defined by the <see cref="ITPCFConversionLogic"/> at 
        /// the time of writing. 
        /// </summary>
        /// <param name="documentToConvert"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public IConversionResult ConvertDocument(IDocumentToConvert documentToConvert)
        {
            try
            {
                //A new connection is established for each job
                //The connection will dispose after the job is completed
                using (IPacketTransportClient<TPCFMessage> connection = _factory.GetClientConnection(_subprocessConnectionID))
                {
                    // Connect gives up after the timeout passed to the constructor, and failure
                    // surfaces as a general Exception, which the last catch logs before
                    // rethrowing.
                    if (!connection.Connect(_timeout))
                    {
                        throw new Exception("Could not connect to subworker: " + _subprocessConnectionID);
                    }

                    TPCFAction performConversionAction = new TPCFAction(new ConvertDocumentParameters
                    {
                        DocumentToConvert = new TPCFDocumentToConvertBase(documentToConvert)
                    });
                    connection.SendPacket(new TPCFMessage(performConversionAction));

                    // Blocks until the subprocess answers. A null packet here causes a
                    // NullReferenceException, which is reported by the generic catch as a
                    // communication failure.
                    TPCFActionResult result = connection.ReceivePacket().CommandResult;
                    if (!result.IsOK)
                    {
                        throw new ExceptionFromWorker(result);
                    }

                    //Denote the results that were sent back from the worker process
                    return ((ConvertDocumentResult)result.Result).ConversionResult;
                }
            }
            catch (AggregateException agEx)
            {
                // Each inner exception is logged on its own because the aggregate's message alone
                // hides their details. The original exception is then rethrown unchanged.
                foreach (Exception innerEx in agEx.InnerExceptions)
                {
                    _logger.LogError(innerEx);
                }
                throw;
            }
            catch (ExceptionFromWorker exFromWorker)
            {
                // The catch order matters: this must come before catch(Exception) so worker-side
                // failures are not reported as communication errors.
                _logger.LogError("Exception in worker process: " + exFromWorker.Message);
                throw;
            }
            catch (Exception e)
            {
                _logger.LogError("An error has occurred when communicating with the TPCFWorker process. The process may have terminated. Exception message: " + e.Message);
                throw;
            }
        }
    }
}
