/*
 * Runs scripts for a Core session by adapting the Core layer onto the generic script execution
 * context. The nested builder gathers the session, app-domain environment, handler record service,
 * service client and metrics service, and the constructor copies them and uses the session ID as
 * the runtime context ID. Construction also creates an automation context and adds the session to
 * SessionCache; disposal undoes both, removing the session only when AddSession returned true.
 * Execute turns a Core descriptor into a ScriptDescriptor, runs the base Execute, and copies
 * results and errors back in a finally. BindOperationID looks up a handler record before the base
 * binds, and ReleaseOperationID clears it.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Core = Meldanix.Core;

using Meldanix.Core.Unity;
using Meldanix.Unity.Scripts.Runtime;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    internal class CoreScriptExecutionContext : ScriptExecutionContext
    {
        /// <summary>
        /// Hides the base Builder. Session must be set before Build, because the constructor reads
        /// Session.ID and a null Session throws there.
        /// </summary>
        public new class Builder : global::Meldanix.Unity.Scripts.Utilities.Builder<CoreScriptExecutionContext>
        {
            public global::Meldanix.Core.Session Session { get; set; }
            public AppDomainEnvironment AppDomainEnvironment { get; set; }
            public CoreHandlerRecordService HandlerRecordService { get; set; }
            public ScriptServiceClient ServiceClient { get; set; }
            public CoreScriptPerformanceMetricsService PerformanceMetricsService { get; set; }

            public override CoreScriptExecutionContext Build()
            {
                return new CoreScriptExecutionContext( this );
            }
        }

        protected CoreScriptExecutionContext( Builder builder )
        {
            _session = builder.Session;
            _appDomainEnvironment = builder.AppDomainEnvironment;
            _handlerRecordService = builder.HandlerRecordService;
            _performanceMetricsService = builder.PerformanceMetricsService;
            _serviceClient = builder.ServiceClient;
            // The runtime context ID is the session ID, read once here. SessionID reads Session.ID
            // on each call, so the two match as long as the session's ID does not change.
            _runtimeContextID = _session.ID;

            _automationContext = UnityContext.CreateAutomationContext();
            // Session reads _session, so this must come after the field assignments above. The
            // returned flag records whether Dispose owes a RemoveSession call.
            _contextCachedSession = global::Meldanix.Core.Unity.Services.SessionCache.AddSession( Session );
        }

        protected override void Dispose( bool disposing )
        {
            try
            {
                // A second call skips the automation and cache cleanup, but the finally still
                // passes that call on to base.Dispose.
                if (IsDisposed) return;
                AutomationContext.Dispose();
                if( _contextCachedSession ) { global::Meldanix.Core.Unity.Services.SessionCache.RemoveSession( Session.ID ); }
            }
            finally { base.Dispose( disposing ); }
            IsDisposed = true;
        }

        /// <summary>
        /// The finally copies results and any recorded execution error back to the Core descriptor
        /// even when the base Execute throws, so the caller sees them before the exception
        /// propagates.
        /// </summary>
        public void Execute( CoreScriptDescriptor coreDescriptor )
        {
            var descriptor = CreateScriptDescriptor( coreDescriptor );
            try
            {
                Execute( descriptor );
            }
            finally { SetScriptDescriptorResults( coreDescriptor, descriptor ); }
        }

        /// <summary>
        /// The lookup runs before the base binds, so an unknown ID throws
        /// UnknownOperationIDException and the base is never bound by this call.
        /// </summary>
        public override void BindOperationID( LongID id )
        {
            HandlerRecord handlerRecord = HandlerRecordService.GetRecord( id );
            if( handlerRecord == null ) { throw new UnknownOperationIDException(id); }
            HandlerRecord = handlerRecord;
            base.BindOperationID( id );
        }

        /// <summary>
        /// Clears the handler record first, then lets the base release the ID, which is the reverse
        /// of the binding order.
        /// </summary>
        public override void ReleaseOperationID()
        {
            HandlerRecord = null;
            base.ReleaseOperationID();
        }

        /// <summary>
        /// A null Results or a null ExecutionError is skipped, so the Core descriptor keeps
        /// whatever it held for that part.
        /// </summary>
        private static void SetScriptDescriptorResults( CoreScriptDescriptor coreDescriptor, ScriptDescriptor descriptor )
        {
            if( descriptor.Results != null ) { coreDescriptor.SetResults(new CoreScriptDescriptorValueCollection(descriptor.Results)); }
            if( descriptor.ExecutionError != null ) {
                CoreScriptDescriptor.ExecutionErrorCauses cause = ConvertToCoreScriptDescriptorExecutionErrorCause( descriptor.ExecutionErrorCause );
                coreDescriptor.SetExecutionError( descriptor.ExecutionError, cause ); }
        }

        /// <summary>
        /// CannotGetRights maps to InvalidConfiguration and ScriptException maps to
        /// UnhandledScriptError. Unknown and HostException both become Unknown, and any value not
        /// listed reaches the default and returns None.
        /// </summary>
        private static CoreScriptDescriptor.ExecutionErrorCauses ConvertToCoreScriptDescriptorExecutionErrorCause( ScriptDescriptor.ExecutionErrorCauses cause )
        {
            switch( cause ) {
                case ScriptDescriptor.ExecutionErrorCauses.None: {
                    return CoreScriptDescriptor.ExecutionErrorCauses.None; }
                case ScriptDescriptor.ExecutionErrorCauses.CannotGetRights: {
                    return CoreScriptDescriptor.ExecutionErrorCauses.InvalidConfiguration; }
                case ScriptDescriptor.ExecutionErrorCauses.ScriptException: {
                    return CoreScriptDescriptor.ExecutionErrorCauses.UnhandledScriptError; }
                case ScriptDescriptor.ExecutionErrorCauses.Unknown:
                case ScriptDescriptor.ExecutionErrorCauses.HostException: {
                    return CoreScriptDescriptor.ExecutionErrorCauses.Unknown; }
                default: { break; } }
            return CoreScriptDescriptor.ExecutionErrorCauses.None;
        }

        private static ScriptDescriptor CreateScriptDescriptor( CoreScriptDescriptor coreDescriptor )
        {
            var descriptor = new ScriptDescriptor( coreDescriptor.EventExecutorName );
            // The wrapper writes straight into descriptor.Parameters, so any value the Core
            // descriptor sets through it ends up in the new descriptor.
            coreDescriptor.GetParameters( new CoreScriptDescriptorValueCollection( descriptor.Parameters ) );

            // The identity string is only computed when trace logging is on; otherwise
            // TraceIdentity keeps its default.
            if( UnityScriptTraceLogWriter.Enabled ) {
                descriptor.TraceIdentity = coreDescriptor.GetIdentityString(); }
            return descriptor;
        }

        /// <summary>
        /// A single wrapper over an EventValueCollection serves both directions: parameters going
        /// in and results coming out. Both sides offer lookup, typed retrieval, a count and
        /// enumeration, but only the parameter side can write.
        /// </summary>
        private class CoreScriptDescriptorValueCollection : CoreScriptDescriptor.IGetParametersCollection,	CoreScriptDescriptor.ISetResultsCollection
        {
            public CoreScriptDescriptorValueCollection( EventValueCollection collection )
            {
                _collection = collection;
            }

            #region IGetParametersCollection

            bool CoreScriptDescriptor.IGetParametersCollection.Contains( string parameter )
            { return ( Collection.ContainsKey( parameter ) ); }
            bool CoreScriptDescriptor.IGetParametersCollection.TryGetParameter<TValue>( string parameter ,
                out TValue value )
            { return Collection.TryGetValue<TValue>( parameter, out value ); }
            /// <summary>
            /// Uses the indexer, so setting an existing name overwrites its value instead of
            /// failing.
            /// </summary>
            void CoreScriptDescriptor.IGetParametersCollection.SetParameter<TObject>( string parameter ,
                TObject value )
            { Collection[parameter] = value; }
            int CoreScriptDescriptor.IGetParametersCollection.Count { get { return Count; } }
            #endregion IGetParametersCollection

            #region ISetResultsCollection

            bool CoreScriptDescriptor.ISetResultsCollection.Contains( string result ) 
	        { return ( Collection.ContainsKey( result ) ); }
            bool CoreScriptDescriptor.ISetResultsCollection.TryGetResult<TObject>( string result ,
                out TObject value ) 
            { return ( Collection.TryGetValue<TObject>( result, out value ) ); }
            int CoreScriptDescriptor.ISetResultsCollection.Count { get { return Count; } }
            #endregion ISetResultsCollection

            /// <summary>
            /// Both enumerators hand out the wrapped collection's own enumerators, so iteration
            /// shows the live contents.
            /// </summary>
            IEnumerator<KeyValuePair<string,object>> IEnumerable<KeyValuePair<string,object>>.GetEnumerator()
            { return Collection.GetEnumerator(); }

            IEnumerator IEnumerable.GetEnumerator()
            { return ( ( (IEnumerable) Collection ).GetEnumerator() ); }

            private EventValueCollection Collection { get { return _collection; } }
            private int Count { get { return ( Collection.Count); } }

            private readonly EventValueCollection _collection;
        }

        public Core::Session Session { get { return _session; } }
        public CoreHandlerRecordService HandlerRecordService { get { return _handlerRecordService; } }

        public override AppDomainEnvironment AppDomainEnvironment { get { return _appDomainEnvironment; } }
        public override ScriptServiceClient ServiceClient { get { return _serviceClient; } }
        public override string SessionID { get { return ( Session.ID ); } }
        public override string RuntimeContextID { get { return _runtimeContextID; } }
        public override ScriptPerformanceMetricsService PerformanceMetricsService { 
            get { return ( _performanceMetricsService ); } }
        private bool IsDisposed { get; set; }

        private IDisposable AutomationContext { get { return ( _automationContext ); } }

        private readonly global::Meldanix.Core.Session _session;
        private readonly AppDomainEnvironment _appDomainEnvironment;
        private readonly CoreHandlerRecordService _handlerRecordService;
        private readonly ScriptServiceClient _serviceClient;
        private readonly CoreScriptPerformanceMetricsService _performanceMetricsService;
        private readonly string _runtimeContextID;
        /// <summary>
        /// Holds the result of SessionCache.AddSession from construction; Dispose calls
        /// RemoveSession only when it is true.
        /// </summary>
        private readonly bool _contextCachedSession;
        private readonly IDisposable _automationContext;
    }
}
