/*
 * Runs full packet generation, ad-hoc packet generation and packet previews as background tasks,
 * and tracks each one through a CachedPacketOperation stored in the session's packet cache under a
 * new GUID string. A public entry point first checks the cache, then registers the operation,
 * packs its inputs into a thread-start object and starts a task with the operation's cancellation
 * token; the caller gets the GUID back at once. The task impersonates, optionally overrides
 * template security, and calls Utility to build the result while reporting progress. One of three
 * continuations then writes the result, the base exception or a cancelled flag back to the cached
 * operation.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Logging;
using Meldanix.Types;
using System.Threading.Tasks;
using Meldanix.Impersonation;
using CacheMap = Meldanix.Core.DisposableConcurrentDictionary<System.String, System.Object>;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DocumentPackets
{
    public static class AsyncPacketGenerationWorker {
        #region PublicApi

        /// <summary>
        /// Starts packet generation from a template and returns the cache GUID immediately; the
        /// outcome is later found on the CachedPacketOperation stored under that GUID. CheckCache
        /// throws InvalidOperationException here when the cached operation it finds is still
        /// pending.
        /// </summary>
        public static string GeneratePacketAsync(Session session, long packetTemplateId, long primaryDocumentId, List<PageDataCollection> pageDataCollection, KeywordRecordList keywordValueTemplates,
            DateTime documentDate, long archivedDocumentTypeId, string xmlForDocComp, bool overrideTemplateSecurity)
        {
            Guard.VerifyArgumentNotNull( session, "session" );

            var cacheMap = Utility.GetDocumentPacketCache( session );
            // CheckCache has to run before the new operation is added, because it examines the
            // first cache entry; after the Add it could pick up the new, unfinished operation and
            // throw.
            CheckCache( cacheMap );

            TraceLogWriter.Write("Beginning asynchronous packet generation for template id {0} primary doc {1}", packetTemplateId, primaryDocumentId);

            // generate a new cache guid and CachedPacketOperation
            string cacheGuid;
            CachedPacketOperation packetOp;
            // The operation is in the cache before the task starts, so a continuation that runs
            // straight away still finds it by GUID.
            cacheGuid = CreateCachedPacketOperation( cacheMap, out packetOp );
            var ct = packetOp.GetCancellationToken();
            var progress = packetOp.ProgressReporter;

            // All inputs travel in this object as the task's state, which becomes task.AsyncState;
            // the error and cancel continuations read it to find the session and GUID when there
            // is no Result. The impersonation helper is created here on the calling thread and
            // applied later on the pool thread.
            var threadStart = new GeneratePacketThreadStart
            {
                CacheGuid = cacheGuid,
                Session = session,
                PacketTemplateId = packetTemplateId,
                PrimaryDocumentId = primaryDocumentId,
                PageDataCollection = pageDataCollection,
                KeywordValueTemplates = keywordValueTemplates,
                DocumentDate = documentDate,
                ArchivedDocumentTypeId = archivedDocumentTypeId,
                XMLForDocumentComposition = xmlForDocComp,
                Token = ct,
                ProgressReporter = progress,
                OverrideTemplateSecurity = overrideTemplateSecurity,
                ImpersonationHelper = WindowsIdentityImpersonationHelper.Create()
            };

            // Passing ct to StartNew means a cancel requested before the task is scheduled leaves
            // it Canceled without running PerformPacketGeneration; the same token also goes to
            // Utility so work already running can observe it.
            var task = Task.Factory.StartNew( PerformPacketGeneration, threadStart, ct );

            // Each continuation is filtered on one final task state, so for any run exactly one of
            // these three handlers executes and the other two are cancelled.
            task.ContinueWith( OnTaskSuccess, TaskContinuationOptions.OnlyOnRanToCompletion);
            task.ContinueWith( OnTaskError, TaskContinuationOptions.OnlyOnFaulted );
            task.ContinueWith( OnTaskCancelled, TaskContinuationOptions.OnlyOnCanceled );

            return cacheGuid;
        }

        /// <summary>
        /// Ad-hoc variant with no template, primary document or composition XML, so those
        /// properties keep their defaults of 0 and null, and OverrideTemplateSecurity is forced to
        /// false. Otherwise it follows the same steps as GeneratePacketAsync.
        /// </summary>
        public static string GenerateAdHocPacketAsync(Session session, List<PageDataCollection> pageDataCollection, KeywordRecordList keywordValueTemplates,
            DateTime documentDate, long archivedDocumentTypeId)
        {
            Guard.VerifyArgumentNotNull( session, "session" );

            var cacheMap = Utility.GetDocumentPacketCache( session );
            CheckCache( cacheMap );

            TraceLogWriter.Write("Beginning asynchronous ad-hoc packet generation" );

             // generate a new cache guid and CachedPacketOperation
            string cacheGuid;
            CachedPacketOperation packetOp;
            cacheGuid = CreateCachedPacketOperation( cacheMap, out packetOp );
            var ct = packetOp.GetCancellationToken();
            var progress = packetOp.ProgressReporter;

            var threadStart = new GeneratePacketThreadStart
            {
                CacheGuid = cacheGuid,
                Session = session,
                PageDataCollection = pageDataCollection,
                KeywordValueTemplates = keywordValueTemplates,
                DocumentDate = documentDate,
                ArchivedDocumentTypeId = archivedDocumentTypeId,
                Token = ct,
                ProgressReporter = progress,
                OverrideTemplateSecurity = false,
                ImpersonationHelper = WindowsIdentityImpersonationHelper.Create()
            };

            var task = Task.Factory.StartNew(PerformAdHocPacketGeneration, threadStart, ct );

            task.ContinueWith(OnTaskSuccess, TaskContinuationOptions.OnlyOnRanToCompletion  );
            task.ContinueWith(OnTaskError, TaskContinuationOptions.OnlyOnFaulted);
            task.ContinueWith(OnTaskCancelled, TaskContinuationOptions.OnlyOnCanceled );

            return cacheGuid;
        }

        /// <summary>
        /// Preview variant that uses the smaller PacketThreadStart, with no keywords, date,
        /// document type or XML; its result is whatever object Utility.GetPacketPreview returns
        /// rather than a packet document.
        /// </summary>
        public static string GeneratePacketPreview(Session session, long packetTemplateId, long primaryDocumentId, List<PageDataCollection> pageDataCollection, bool overrideTemplateSecurity)
        {
            Guard.VerifyArgumentNotNull( session, "session" );

            var cacheMap = Utility.GetDocumentPacketCache( session );
            CheckCache( cacheMap );

            TraceLogWriter.Write("Beginning asynchronous packet preview generation for template id {0} primary document id {1}", packetTemplateId, primaryDocumentId);

            // generate a new cache guid and CachedPacketOperation
            string cacheGuid;
            CachedPacketOperation packetOp;
            cacheGuid = CreateCachedPacketOperation( cacheMap, out packetOp );
            var ct = packetOp.GetCancellationToken();
            var progress = packetOp.ProgressReporter;

            var threadStart = new PacketThreadStart
            {
                CacheGuid = cacheGuid,
                Session = session,
                PacketTemplateId = packetTemplateId,
                PrimaryDocumentId = primaryDocumentId,
                PageDataCollection = pageDataCollection,
                Token = ct,
                ProgressReporter = progress,
                OverrideTemplateSecurity = overrideTemplateSecurity,
                ImpersonationHelper = WindowsIdentityImpersonationHelper.Create()
            };

            var task = Task.Factory.StartNew( PerformPacketPreview, threadStart, ct );

            task.ContinueWith( OnTaskSuccess, TaskContinuationOptions.OnlyOnRanToCompletion);
            task.ContinueWith( OnTaskError, TaskContinuationOptions.OnlyOnFaulted );
            task.ContinueWith( OnTaskCancelled, TaskContinuationOptions.OnlyOnCanceled );

            return cacheGuid;
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Registers a fresh operation under a new GUID string and returns that key, which every
        /// later lookup in the continuations depends on.
        /// </summary>
        private static string CreateCachedPacketOperation( CacheMap cacheMap, out CachedPacketOperation packetOp )
        {
            var cacheGuid = Guid.NewGuid().ToString();
            packetOp = new CachedPacketOperation( cacheGuid );
            cacheMap.Add( cacheGuid, packetOp );

            return cacheGuid;
        }

        /// <summary>
        /// Runs on a pool thread. The impersonation scope is opened first and the security override
        /// inside it, so the override is disposed before impersonation is reverted. Any exception
        /// thrown here faults the task and is handled by OnTaskError.
        /// </summary>
        private static PacketTaskResult PerformPacketGeneration(object state)
        {
            var start = (GeneratePacketThreadStart) state;

            TraceLogWriter.Write("Asynchronous packet generation started for guid " + start.CacheGuid);

            using ( start.ImpersonationHelper.Impersonate() )
            {
                // When OverrideTemplateSecurity is false the helper returns null; a using
                // statement on null is legal in C# and simply disposes nothing.
                using ( OverrideTemplateSecurityIfNecessary( start ) )
                {
                    var docPacket = Utility.GeneratePacket( start.Session, start.PacketTemplateId,
                        start.PrimaryDocumentId, start.PageDataCollection, start.KeywordValueTemplates, start.DocumentDate,
                        start.ArchivedDocumentTypeId, start.XMLForDocumentComposition, start.Token, start.ProgressReporter );

                    var result = new PacketTaskResult
                    {
                        CacheGuid = start.CacheGuid,
                        GenerationResult = docPacket.PacketDocument,
                        Session = start.Session
                    };

                    return result;
                }
            }
        }

        /// <summary>
        /// Casts to GeneratePacketThreadStart because GenerateAdHocPacketAsync supplies that type;
        /// it opens no security override, since the ad-hoc path has no template.
        /// </summary>
        private static PacketTaskResult PerformAdHocPacketGeneration(object state)
        {
            var start = (GeneratePacketThreadStart) state;

            TraceLogWriter.Write("Asynchronous packet generation started for guid " + start.CacheGuid);

            using ( start.ImpersonationHelper.Impersonate() )
            {
                var docPacket = Utility.GenerateAdHocPacket(start.Session, start.PageDataCollection,
                    start.ArchivedDocumentTypeId, start.KeywordValueTemplates, start.DocumentDate, start.Token,
                    start.ProgressReporter );

                var result = new PacketTaskResult
                {
                    CacheGuid = start.CacheGuid,
                    GenerationResult = docPacket.PacketDocument,
                    Session = start.Session
                };

                return result;
            }
        }

        /// <summary>
        /// Preview state is the base PacketThreadStart, so this cast must not be changed to the
        /// derived GeneratePacketThreadStart.
        /// </summary>
        private static PacketTaskResult PerformPacketPreview(object state)
        {
            var start = (PacketThreadStart) state;

            TraceLogWriter.Write("Asyncrhonous packet preview generation started for guid " + start.CacheGuid);

            using ( start.ImpersonationHelper.Impersonate() )
            {
                using ( OverrideTemplateSecurityIfNecessary( start ) )
                {
                    var previewPacket = Utility.GetPacketPreview( start.Session, start.PacketTemplateId,
                        start.PrimaryDocumentId, start.PageDataCollection, start.Token, start.ProgressReporter );

                    var result = new PacketTaskResult
                    {
                        CacheGuid = start.CacheGuid,
                        GenerationResult = previewPacket,
                        Session = start.Session
                    };

                    return result;
                }
            }
        }

        /// <summary>
        /// Continuation for a completed task, so reading task.Result neither blocks nor throws. A
        /// null GenerationResult is logged but still stored via SetResult, so the operation becomes
        /// complete with a null result. The session comes from PacketTaskResult rather than
        /// AsyncState, and the catch logs any failure instead of letting the continuation fault.
        /// </summary>
        private static void OnTaskSuccess(Task<PacketTaskResult> task)
        {
            try
            {
                var taskResult = task.Result;

                if ( taskResult.GenerationResult != null )
                {
                    TraceLogWriter.Write("Document Packet generation succeeded with result " +
                                          taskResult.GenerationResult);
                }
                else
                {
                    ErrorViewerWriter.WriteMessage( "Packet generation returned null result for GUID " + taskResult.CacheGuid );
                }

                CachedPacketOperation packetOp;
                var cacheMap = Utility.GetDocumentPacketCache( taskResult.Session );

                if ( cacheMap.TryGetValue( taskResult.CacheGuid, out packetOp) )
                {
                    // SetResult marks the operation complete, which lets a later CheckCache in the
                    // same session remove it instead of throwing.
                    packetOp.SetResult( taskResult.GenerationResult);
                }
                else
                {
                    ErrorViewerWriter.WriteMessage( "could not locate cached operation with guid " + taskResult.CacheGuid );
                }
            }
            catch ( Exception ex )
            {
                ErrorViewerWriter.Write( ex );
            }
        }

        /// <summary>
        /// Continuation for a faulted task. There is no Result, so the session and GUID come from
        /// AsyncState; the cast to the base PacketThreadStart covers both state types.
        /// </summary>
        private static void OnTaskError(Task<PacketTaskResult> task)
        {
            try
            {
                TraceLogWriter.Write("Error occurred during asynchronous generation");

                var threadStart = task.AsyncState as PacketThreadStart;              
                if ( threadStart == null )
                {
                    DiagnosticsLogger.WriteErrorMessageQualified( "Unable to locate thread start information.",
                        "DocumentPackets", "AsyncGenerationHelper", "PerformPacketGenerationError" );
                    return;
                }

                // retrieve exception
                var ex = task.Exception?.GetBaseException();
                // GetBaseException unwraps the task's AggregateException to the innermost
                // exception. If none is found, an ApplicationException takes its place so the
                // cached operation is still completed; a pending operation would make CheckCache
                // reject later requests for the session.
                if ( ex == null )
                {
                    DiagnosticsLogger.WriteErrorMessageQualified( "Exception handler accessed without an exception.",
                        "DocumentPackets", "AsyncGenerationHelper", "PerformPacketGenerationError" );
                    ex = new ApplicationException("Exception handler accessed without an exception");
                }
                else
                    ErrorViewerWriter.Write( ex );

                // find our cached operation object
                CachedPacketOperation packetOp;
                var cacheMap = Utility.GetDocumentPacketCache( threadStart.Session );

                // and populate it with the task result
                if ( cacheMap.TryGetValue( threadStart.CacheGuid, out packetOp) )
                {
                    // The exception object itself becomes the operation's result, so TryGetResult
                    // returns true with an exception rather than a packet, and readers must check
                    // the result's type.
                    packetOp.SetResult( ex );
                }
                else
                {
                    ErrorViewerWriter.WriteMessage( "could not locate cached operation with guid " + threadStart.CacheGuid );
                }
            }
            catch ( Exception ex )
            {
                ErrorViewerWriter.Write( ex );
            }
        }

        /// <summary>
        /// Continuation for a cancelled task. This is reached when the token was cancelled before
        /// the task ran, or, under standard task rules, when the work throws an
        /// OperationCanceledException carrying that same token after cancellation was requested.
        /// </summary>
        private static void OnTaskCancelled(Task<PacketTaskResult> task)
        {
            try
            {
                TraceLogWriter.Write("Asynchronous packet generation successfully cancelled");

                var threadStart = task.AsyncState as PacketThreadStart;
                if ( threadStart == null )
                {
                    DiagnosticsLogger.WriteErrorMessageQualified( "Unable to locate thread start information.",
                        "DocumentPackets", "AsyncGenerationHelper", "PerformPacketGenerationError" );
                    return;
                }

                // find our cached operation object
                CachedPacketOperation packetOp;
                var cacheMap = Utility.GetDocumentPacketCache( threadStart.Session );

                // and mark it as cancelled
                if ( cacheMap.TryGetValue( threadStart.CacheGuid, out packetOp) )
                {
                    // SetCancelled marks the operation complete and cancelled, so TryGetResult
                    // then returns true with a null result.
                    packetOp.SetCancelled();
                }
                else
                {
                    ErrorViewerWriter.WriteMessage( "could not locate cached operation with guid " + threadStart.CacheGuid );
                }
            }
            catch ( Exception ex )
            {
                ErrorViewerWriter.Write( ex );
            }
        }

        /// <summary>
        /// Allows a new operation only when the cached entry it examines has finished, and it
        /// examines only the first key. For example, if the cache holds a finished operation, that
        /// operation is removed and disposed and the caller continues. If it holds a pending
        /// operation or a null entry, InvalidOperationException is thrown. If TryGetValue finds no
        /// entry for the key, nothing is removed or thrown.
        /// </summary>
        private static void CheckCache( CacheMap cacheMap )
        {
            if ( cacheMap.Count > 0 )
            {
                TraceLogWriter.Write("Packet/Preview packet requested but the Document Packet Cache is not empty");

                string key;
                cacheMap.Keys.TryGetFirstItem( out key );

                CachedPacketOperation packetOp;
                if ( cacheMap.TryGetValue( key, out packetOp) )
                {
                    bool isCancelled;
                    if ( packetOp != null && packetOp.GetIsComplete( out isCancelled ) )
                    {
                        // Packet generation is finished.  Remove the previous operation
                        object prevOp;
                        if ( cacheMap.TryRemove( key, out prevOp) )
                        {
                            TraceLogWriter.Write("Removed completed packet with guid " + key);

                            // Disposing the removed operation releases its
                            // CancellationTokenSource; the IDisposable cast is needed because
                            // TryRemove yields the value as object.
                            var disposableObj = prevOp as IDisposable;
                            if ( disposableObj != null )
                                disposableObj.Dispose();
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("The current session may not have more than one concurrent packet generation process");
                    }
                }
            }
        }

        #region Nested Class : PacketThreadStart

        /// <summary>
        /// Per-run state passed as the task's state object. The preview path uses it directly, and
        /// both generate paths use the derived GeneratePacketThreadStart.
        /// </summary>
        private class PacketThreadStart
        {
            public string CacheGuid { get; set; }
            public Session Session { get; set; }
            public long PacketTemplateId { get; set; }
            public long PrimaryDocumentId { get; set; }
            public List<PageDataCollection> PageDataCollection { get; set; }
            public System.Threading.CancellationToken Token { get; set; }
            public IProgress<double> ProgressReporter { get; set; }
            public bool OverrideTemplateSecurity { get; set; }
            public WindowsIdentityImpersonationHelper ImpersonationHelper { get; set; }
        }

        #endregion

        #region Nested Class : GeneratePacketThreadStart

        private class GeneratePacketThreadStart : PacketThreadStart
        {
            public KeywordRecordList KeywordValueTemplates { get; set; }
            public DateTime DocumentDate { get; set; }
            public long ArchivedDocumentTypeId { get; set; }
            public string XMLForDocumentComposition { get; set; }
        }

        #endregion

        #region Nested Class : PacketTaskResult

        /// <summary>
        /// Result of a successful task. It carries Session and CacheGuid so OnTaskSuccess can
        /// locate the cached operation. GenerationResult is the packet document for generation runs
        /// and the preview object for previews.
        /// </summary>
        private class PacketTaskResult
        {
            public string CacheGuid { get; set; }
            public Session Session { get; set; }
            public object GenerationResult { get; set; }
        }

        /// <summary>
        /// Returns the disposable override scope from the session's security object only when an
        /// override was requested; otherwise it returns null for the caller's using statement.
        /// </summary>
        private static IDisposable OverrideTemplateSecurityIfNecessary( PacketThreadStart threadStart )
        {
            if ( !threadStart.OverrideTemplateSecurity )
                return null;

            return threadStart.Session.Security.OverrideDocumentPackagingTemplateSecurity();
        }

        #endregion

        #endregion

    }
}
