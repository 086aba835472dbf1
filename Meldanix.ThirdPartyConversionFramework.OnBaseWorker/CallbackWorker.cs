/*
 * Serves callback requests from one client over a packet transport server connection. After the
 * client connects, it reads messages in a loop, dispatches each by opcode to the app-server
 * callbacks or the logger, and sends back one result message per request. Both the accept and the
 * loop check the cancellation token given at construction, and the loop also stops when a receive
 * returns null. Handlers convert callback return values into framework data objects (notes, plugin
 * records, plugin parameters) before they are wrapped in a success result. Dispatch exceptions are
 * logged and returned as failure results, so the loop keeps running.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Content;
using Meldanix.ThirdPartyConversionFramework.Common.DataObjects;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol;
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Meldanix.ThirdPartyConversionFramework.OnBaseWorker
{
    public class CallbackWorker : IDisposable
    {
        /// <summary>
        /// Owned by this worker: Dispose disposes it, so callers should not reuse the connection
        /// after disposing the worker.
        /// </summary>
        private IPacketTransportServer<TPCFMessage> _serverConnection;
        private IAppServerCallbacks _callbacks;
        private ITPCFLogger _logger;
        /// <summary>
        /// The loop tests this only between messages, so a ReceivePacket that is already blocking
        /// is not interrupted by the loop condition itself.
        /// </summary>
        private CancellationToken _token;

        public CallbackWorker(
            IPacketTransportServer<TPCFMessage> serverConnection,
            IAppServerCallbacks callbacks,
            ITPCFLogger logger,
            CancellationToken token
        )
        {
            _serverConnection = serverConnection;
            _callbacks = callbacks;
            _logger = logger;
            _token = token;
        }

        /// <summary>
        /// Blocks the calling thread and serves at most one accepted client; a caller that wants
        /// another client must call it again.
        /// </summary>
        public void Serve()
        {
            // Pass the token so the accept exits if the 
            // operation is aborted
            if (!_serverConnection.Accept(_token))
            {
                // Either no subworker connected or
                // the accept was aborted
                return;
            }

            //loop continuously on this connection
            while (!_token.IsCancellationRequested)
            {
                // blocking
                TPCFMessage request = _serverConnection.ReceivePacket();

                // Returns null on error or dropped connection
                if (request == null)
                {
                    // Leaving the loop here ends Serve without sending a reply and without
                    // disposing the connection; that is left to Dispose.
                    break;
                }

                // ProcessMessage turns every dispatch error into a failure result, so a malformed
                // request still gets a reply and does not end the loop.
                TPCFActionResult result = ProcessMessage(request);
                // Replies go out in the same order as requests, one per request, which lets the
                // client pair each reply with the request it just sent.
                _serverConnection.SendPacket(new TPCFMessage(result));
            }
        }

        private TPCFActionResult ProcessMessage(TPCFMessage message)
        {
            TPCFActionResult results = null;

            try
            {
                // A message without a command throws NullReferenceException here; because this is
                // inside the try, the client gets it back as a failure result.
                TPCFOpcode opcode = message.Command.Opcode;
                TPCFParameters parameters = message.Command.Parameters;
                // Each case casts the parameters to the type for its opcode; a mismatch throws
                // InvalidCastException, which the catch below returns as a failure.
                switch (opcode)
                {
                    case TPCFOpcode.GetKeywords:
                        results = TPCFActionResult.SuccessResult(
                            GetKeywords((GetKeywordsParameters)parameters)
                        );
                        break;
                    case TPCFOpcode.GetNotes:
                        results = TPCFActionResult.SuccessResult(
                            GetNotes((GetNotesParameters)parameters)
                        );
                        break;
                    case TPCFOpcode.GetTempFile:
                        results = TPCFActionResult.SuccessResult(
                            GetTempFile((GetTempFileParameters)parameters)
                        );
                        break;
                    case TPCFOpcode.ManageTempFile:
                        results = TPCFActionResult.SuccessResult(
                            ManageTempFile((ManageTempFileParameters)parameters)
                        );
                        break;
                    case TPCFOpcode.GetOnBaseFileExtensionMap:
                        results = TPCFActionResult.SuccessResult(
                            GetOnBaseFileExtensionMap((GetOnBaseFileExtensionMapParameters)parameters)
                        );
                        break;
                    case TPCFOpcode.GetFileAccessPluginInfo:
                        results = TPCFActionResult.SuccessResult(
                            GetFileAccessPluginInfo((GetFileAccessPluginInfoParameters)parameters)
                        );
                        break;
                    case TPCFOpcode.GetConversionPluginInfo:
                        results = TPCFActionResult.SuccessResult(
                            GetConversionPluginInfo((GetConversionPluginInfoParameters)parameters)
                        );
                        break;
                    case TPCFOpcode.LogConversionHistory:
                        results = TPCFActionResult.SuccessResult(
                            LogConversionHistory((LogConversionHistoryParameters)parameters)
                        );
                        break;
                    case TPCFOpcode.WriteDiagnosticLog:
                        results = TPCFActionResult.SuccessResult(
                            WriteDiagnosticLog((WriteDiagnosticLogParameters)parameters)
                        );
                        break;
                    default:
                        string errorMessage = string.Format("Callback worker: Invalid opcode: {0}", opcode);
                        _logger.LogError(errorMessage);
                        // This error is logged twice: once here, and again as the exception in the
                        // catch block that receives the throw.
                        throw new FrameworkException(errorMessage);
                }
            }
            catch (Exception e)
            {
                // The exception goes back to the client inside the result instead of being
                // rethrown, which keeps Serve alive for later requests.
                results = TPCFActionResult.FailureResult(e);
                _logger.LogError(e);
            }
            return results;
        }

        private GetKeywordsResults GetKeywords(GetKeywordsParameters parameters)
        {
            List<string> keywords = _callbacks.GetKeywords(parameters.DocumentID, parameters.KeywordID);
            return new GetKeywordsResults { Keywords = keywords };
        }

        private GetNotesResults GetNotes(GetNotesParameters parameters)
        {
            // The List constructor runs the Select right away, so errors from wrapping notes in
            // NoteData happen inside the try and are reported as failures.
            List<NoteData> noteData = new List<NoteData>(
                _callbacks.GetNotes(parameters.DocumentID)
                    .Select(nd => new NoteData(nd))
            );
            return new GetNotesResults { NoteData = noteData };
        }

        private GetTempFileResults GetTempFile(GetTempFileParameters parameters)
        {
            // Passes the callback's FileContent through unchanged; the requested extension is
            // forwarded as given.
            FileContent tempFile = _callbacks.GetTempFile(parameters.FileExtension);
            return new GetTempFileResults { TempFile = tempFile };
        }

        private ManageTempFileResult ManageTempFile(ManageTempFileParameters parameters)
        {
            _callbacks.ManageTempFile(parameters.FilePath);
            // The empty result is only an acknowledgment, so the client knows the path was handed
            // to the callbacks.
            return new ManageTempFileResult();
        }

        private GetOnBaseFileExtensionMapResults GetOnBaseFileExtensionMap(GetOnBaseFileExtensionMapParameters parameters)
        {
            Dictionary<string, long> onbaseFileExtensions = _callbacks.GetOnBaseFileExtensionMap();
            return new GetOnBaseFileExtensionMapResults { OnBaseFileExtensions = onbaseFileExtensions };
        }

        private GetFileAccessPluginInfoResults GetFileAccessPluginInfo(GetFileAccessPluginInfoParameters parameters)
        {
            // The callback returns a tuple, with the plugin record as Item1 and its registered
            // parameters as Item2. If Item2 is null, the Select below throws and the request
            // fails.
            var pluginData = _callbacks.GetFileAccessPluginInfo(parameters.ConversionDiskGroupNum);
            IConversionPluginRecord record = pluginData.Item1;
            List<IPluginParam> regParams = pluginData.Item2;

            List<PluginParam> localPluginParams = new List<PluginParam>();
            // Each IPluginParam is rebuilt as a PluginParam so the results hold framework data
            // objects and not the callback's own types.
            localPluginParams.AddRange(regParams.Select(parameter => new PluginParam(parameter)));

            return new GetFileAccessPluginInfoResults
            {
                PluginRecord = new FileAccessPluginRecord(record),
                PluginParams = localPluginParams
            };
        }

        private GetConversionPluginInfoResults GetConversionPluginInfo(GetConversionPluginInfoParameters parameters)
        {
            // Same steps as GetFileAccessPluginInfo, except that the record is wrapped as a
            // ConversionPluginRecord.
            var pluginData = _callbacks.GetConversionPluginInfo(parameters.ConversionDiskGroupNum);
            IConversionPluginRecord record = pluginData.Item1;
            List<IPluginParam> regParams = pluginData.Item2;

            List<PluginParam> localPluginParams = new List<PluginParam>();
            localPluginParams.AddRange(regParams.Select(parameter => new PluginParam(parameter)));

            return new GetConversionPluginInfoResults
            {
                PluginRecord = new ConversionPluginRecord(record),
                PluginParams = localPluginParams
            };
        }

        private LogConversionHistoryResult LogConversionHistory(LogConversionHistoryParameters parameters)
        {
            // Every field comes from the request, so the history entry is written for whatever
            // disk group and item the client names.
            _callbacks.LogToConversionHistory(parameters.DiskGroupNum,
                parameters.ItemNum, parameters.Action, parameters.ExtraInfo, parameters.Message);
            return new LogConversionHistoryResult { };
        }

        private WriteDiagnosticLogResult WriteDiagnosticLog(WriteDiagnosticLogParameters parameters)
        {
            // Maps the sender's level onto the matching method of this process's logger, so the
            // message is written with the sender's severity.
            switch (parameters.Level)
            {
                case TPCFLogLevel.Verbose:
                    _logger.LogVerbose(parameters.Message);
                    break;
                case TPCFLogLevel.Debug:
                    _logger.LogDebug(parameters.Message);
                    break;
                case TPCFLogLevel.Info:
                    _logger.LogInformation(parameters.Message);
                    break;
                case TPCFLogLevel.Warning:
                    _logger.LogWarning(parameters.Message);
                    break;
                case TPCFLogLevel.Error:
                    _logger.LogError(parameters.Message);
                    break;
                case TPCFLogLevel.Fatal:
                    _logger.LogFatal(parameters.Message);
                    break;
                default:
                    // An enum value with no defined name formats as its number; for example, level
                    // 99 logs "Unknown log level: 99. Original message: ...".
                    _logger.LogError(string.Format("Unknown log level: {0}. Original message: {1}", parameters.Level, parameters.Message));
                    break;
            }

            // Like the other logging handlers, this returns an empty result so the client's
            // request still gets its one reply.
            return new WriteDiagnosticLogResult { };
        }

        public void Dispose()
        {
            // Only the server connection is disposed; the callbacks and logger passed to the
            // constructor are left untouched.
            _serverConnection.Dispose();
        }
    }
}
