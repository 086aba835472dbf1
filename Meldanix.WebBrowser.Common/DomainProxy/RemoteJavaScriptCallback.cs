/*
 * Callable wrapper for a JavaScript callback. It holds a delegate that takes the argument array
 * and returns the callback's result as a task, and only this assembly can construct it.
 */
using System;
using System.Threading.Tasks;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    public class RemoteJavaScriptCallback
    {
        private Func<object[], Task<object>> _executeJavaScriptCallbackAsyncFunc;

        internal RemoteJavaScriptCallback(Func<object[], Task<object>> ExecuteJavaScriptCallbackAsyncFunc)
        {
            _executeJavaScriptCallbackAsyncFunc = ExecuteJavaScriptCallbackAsyncFunc;
        }

        /// <summary>
        /// Returns the delegate's task as is, so an exception the delegate throws synchronously
        /// escapes directly.
        /// </summary>
        public Task<object> ExecuteJavaScriptCallbackAsync(object[] parameters)
        {
            return _executeJavaScriptCallbackAsyncFunc(parameters);
        }

    }
}
