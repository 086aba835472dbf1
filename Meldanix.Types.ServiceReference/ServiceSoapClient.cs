using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Types.ServiceReference
{
    /// <summary>
    /// The client of the static service SOAP API (<see cref="ServiceSoap"/>). Every request it sends
    /// passes through its <see cref="CustomMessageInspector"/>, which adds the HTTP and SOAP headers
    /// that <see cref="SoapHttpClient"/> collects. Beside the contract's operations it runs them by
    /// name (Execute, Ping), synchronously, with Begin/End or with a completion callback.
    /// </summary>
    internal class ServiceSoapClient : ClientBase<ServiceSoap>, ServiceSoap
    {
        public ServiceSoapClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
            CustomMessageInspector = new CustomMessageInspector();
            Endpoint.EndpointBehaviors.Add(new InspectorBehavior(CustomMessageInspector));
        }

        /// <summary>
        /// The inspector that adds the client's headers to each request.
        /// </summary>
        internal CustomMessageInspector CustomMessageInspector { get; }

        public string Ping()
        {
            return Channel.Ping();
        }

        public Task<string> PingAsync()
        {
            return Channel.PingAsync();
        }

        public string Execute(string strXML)
        {
            return Channel.Execute(strXML);
        }

        public Task<string> ExecuteAsync(string strXML)
        {
            return Channel.ExecuteAsync(strXML);
        }

        /// <summary>
        /// Starts the named operation; <see cref="EndInvoke"/> returns its result.
        /// </summary>
        protected IAsyncResult BeginInvoke(string methodName, object[] args, AsyncCallback callback, object state)
        {
            Task<string> task = StartOperation(methodName, args);
            TaskCompletionSource<string> source = new TaskCompletionSource<string>(state);
            task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    source.TrySetException(t.Exception.InnerExceptions);
                }
                else if (t.IsCanceled)
                {
                    source.TrySetCanceled();
                }
                else
                {
                    source.TrySetResult(t.Result);
                }

                callback?.Invoke(source.Task);
            }, TaskScheduler.Default);
            return source.Task;
        }

        /// <summary>
        /// Waits for an operation started by <see cref="BeginInvoke"/> and returns its result.
        /// </summary>
        protected object EndInvoke(string methodName, object[] args, IAsyncResult result)
        {
            Task<string> task = (Task<string>)result;
            try
            {
                return task.Result;
            }
            catch (AggregateException ex) when (ex.InnerExceptions.Count == 1)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Runs the named operation and hands the callback its result or error
        /// (<see cref="CompletedEventArgs"/>), on the synchronization context of the caller.
        /// </summary>
        protected void InvokeAsync(string methodName, object[] parameters, SendOrPostCallback callback, object userState)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            StartOperation(methodName, parameters).ContinueWith(t =>
            {
                Exception error = t.IsFaulted ? t.Exception.GetBaseException() : null;
                object[] results = t.IsFaulted || t.IsCanceled ? null : new object[] { t.Result };
                var args = new CompletedEventArgs(results, error, t.IsCanceled, userState);
                if (callback == null)
                {
                    return;
                }

                if (context != null)
                {
                    context.Post(callback, args);
                }
                else
                {
                    callback(args);
                }
            }, TaskScheduler.Default);
        }

        private Task<string> StartOperation(string methodName, object[] args)
        {
            switch (methodName?.ToUpperInvariant())
            {
                case "EXECUTE":
                    return ExecuteAsync(args != null && args.Length > 0 ? args[0] as string : null);
                case "PING":
                    return PingAsync();
                default:
                    throw new InvalidOperationException("The SOAP operation '" + methodName + "' is not supported.");
            }
        }

        /// <summary>
        /// The outcome of an operation run by <see cref="InvokeAsync"/>.
        /// </summary>
        internal sealed class CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
        {
            private readonly object[] _results;

            public CompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
                : base(error, cancelled, userState)
            {
                _results = results;
            }

            /// <summary>
            /// The operation's return value as the only element; throws the error if it failed.
            /// </summary>
            public object[] Results
            {
                get
                {
                    RaiseExceptionIfNecessary();
                    return _results;
                }
            }
        }

        private sealed class InspectorBehavior : IEndpointBehavior
        {
            private readonly IClientMessageInspector _inspector;

            public InspectorBehavior(IClientMessageInspector inspector)
            {
                _inspector = inspector;
            }

            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
                clientRuntime.ClientMessageInspectors.Add(_inspector);
            }

            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }

            public void Validate(ServiceEndpoint endpoint) { }
        }
    }
}
