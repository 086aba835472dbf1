/*
 * Wraps an IServiceClient and forwards the synchronous call and the Begin/End asynchronous pair to
 * it unchanged, while deriving from ImmortalMarshalByRefObject.
 */
using System;

using Meldanix.Public;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    internal class ScriptServiceClient : ImmortalMarshalByRefObject, IServiceClient
    {
        private readonly IServiceClient _serviceClient;

        public IServiceClient ServiceClient => _serviceClient;

        private bool IsDisposed { get; set; }

        public ScriptServiceClient(IServiceClient serviceClient) => _serviceClient = serviceClient;

        protected override void Dispose(bool disposing)
        {
            try
            {
                IsDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Each call is virtual and passes its arguments straight through. EndExecute has to
        /// receive the IAsyncResult that BeginExecute returned.
        /// </summary>
        public virtual IResponseList Execute(IRequestList requests) => ServiceClient.Execute(requests);
        public virtual IAsyncResult BeginExecute(IRequestList requests, AsyncCallback callback, object asyncState) => ServiceClient.BeginExecute(requests, callback, asyncState);
        public virtual IResponseList EndExecute(IAsyncResult asyncResult) => ServiceClient.EndExecute(asyncResult);
    }
}
