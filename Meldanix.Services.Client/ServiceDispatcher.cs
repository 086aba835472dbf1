/*
 * Runs a request, retrying until it yields a result or reaches the request's retry limit.
 * Exceptions go to the request's connection, which decides whether to dismiss them, retry, or fail
 * the dispatch.
 */
using System;
using System.Reflection;
namespace Meldanix.Services.Client
{
    internal class ServiceDispatcher : IRequestDispatcher
    {
        public DispatchResult Dispatch(ServiceRequest request)
        {
            DispatchResult? result = null;
            int retries = 0;
            while (result == null)
            {
                // The limit is checked before each attempt. With MaxRetries 3, attempts run with
                // retries at 1, 2 and 3, and the fourth pass returns Failed; with 0, the request
                // never runs.
                if (retries >= request.Behavior.MaxRetries)
                {
                    result = DispatchResult.Failed;
                    break;
                }
                Exception ex = null;
                try
                {
                    retries++;
                    result = request.Execute();
                }
                catch (TargetInvocationException tie)
                {
                    // Reflection-invoked failures are unwrapped so that the connection sees the
                    // inner exception.
                    ex = tie.InnerException;
                }
                catch (Exception exception)
                {
                    ex = exception;
                }
                if (ex != null)
                {
                    result = this.handleException(ex, request, retries);
                }
            }
            return result.Value;
        }
        private DispatchResult? handleException(Exception exception, ServiceRequest request, int retries)
        {
            try
            {
                // Dismiss counts as success, and a throw from InvokeException fails the dispatch.
                // Any other action returns null, so the loop tries again.
                switch (request.Connection.InvokeException(exception, request, retries))
                {
                    case ResponseAction.Dismiss:
                        return DispatchResult.Succeeded;
                }
            }
            catch
            {
                return DispatchResult.Failed;
            }
            return null;
        }
    }
}
