/*
 * Creates one local service client, with local mode authentication off, and one
 * CoreScriptServiceClient over it at construction. CreateServiceClient returns that same wrapped
 * client on every call, so all callers share it until Dispose disposes it.
 */
using System;

using Core = Meldanix.Services;

using Meldanix.Unity.Scripts.Runtime;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    internal class CoreScriptServiceClientFactory : IDisposable
    {
        public Core::LocalServiceClient LocalServiceClient { get { return ( _localServiceClient ); } }

        public CoreScriptServiceClientFactory()
        {
            _localServiceClient = CreateLocalServiceClient();
            _coreScriptServiceClient = new CoreScriptServiceClient( LocalServiceClient );
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Returns the shared instance, not a new client. Callers should not dispose it, because
        /// that would disable it for every other user.
        /// </summary>
        public ScriptServiceClient CreateServiceClient()
        {
            return ( CoreScriptServiceClient );
        }

        /// <summary>
        /// Calling this a second time calls Dispose on the shared client again.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            _coreScriptServiceClient.Dispose();
            IsDisposed = true;
        }

        private CoreScriptServiceClient CoreScriptServiceClient { get { return ( _coreScriptServiceClient ); } }

        private static Core::LocalServiceClient CreateLocalServiceClient()
        {
            return new Core::LocalServiceClient
            {
                UseLocalModeAuthentication = false
            };
        }
        
        private readonly Core::LocalServiceClient _localServiceClient;
        private readonly CoreScriptServiceClient _coreScriptServiceClient;
        private bool IsDisposed { get; set; }
    }
}
