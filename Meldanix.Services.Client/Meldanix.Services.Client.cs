using Meldanix.Public;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Channels;
using System.Security;
using System.Security.Principal;
using System.Threading;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Reflection;
using System.ServiceProcess;
using System.Runtime.Remoting.Contexts;
using System.Configuration;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Utility;
using System.Threading.Tasks;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Guard = Meldanix.Types.Guard;

namespace Meldanix.Services.Client
{
	/// <summary>
	/// This class contains the behavior of how the OnBase client treats requests when
	/// the client is in an offline state.
	/// </summary>
	public class OfflineBehavior
	{
		int _maxRetries = 3;
		DateTime? _expiration;
		int _stamps;
		string _tag;
		Guid _messageId;
		DateTime? _queuedDate;

		/// <summary>
		/// Creates an instance of OfflineBehavior.
		/// </summary>
		public OfflineBehavior()
		{
		}

		/// <summary>
		/// Gets or sets the date after which the request is no longer dispatched.
		/// </summary>
		public DateTime? Expiration
		{
			get { return _expiration; }
			set { _expiration = value; }
		}


		/// <summary>
		/// Gets or sets the queued date for a message.
		/// </summary>
		/// <value>
		/// The queued date.
		/// </value>
		/// <remarks>
		/// This property is only set and retreived from the queue system.
		/// Setting this property has no effect on the request.
		/// </remarks>
		public DateTime? QueuedDate
		{
			get { return _queuedDate; }
			set { _queuedDate = value; }
		}

		/// <summary>
		/// Gets or sets the maximum number of times the request is allowed to fail and be retried.
		/// </summary>
		/// <value>
		/// The max retries.
		/// </value>
		public int MaxRetries
		{
			get { return _maxRetries; }
			set
			{
				// Zero is allowed and means the request is never retried.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				_maxRetries = value;
			}
		}

		public int Stamps
		{
			get { return _stamps; }
			set
			{
				// Stamps may be zero but never negative.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				_stamps = value;
			}
		}

		public string Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		public Guid MessageId
		{
			get { return _messageId; }
			set { _messageId = value; }
		}

	}

	class RequestManager : IDisposable
	{
		private static readonly object _syncRoot = new object();
		private static RequestManager _instance;
		IRequestQueue _requestQueue;
		IRequestQueue _deadLetterQueue;
		IRequestDispatcher _requestDispatcher;
		IConnectionMonitor _connectionMonitor;
		RequestWorker _worker;

		public event EventHandler<RequestDispatchedEventArgs> RequestDispatched;

		protected RequestManager()
		{ }


		public void Initialize<TRequestDispatcher>(IRequestQueue theRequestQueue, IRequestQueue theDeadLetterQueue, IConnectionMonitor theConnectionMonitor)
			where TRequestDispatcher : IRequestDispatcher, new()
		{
			Initialize(theRequestQueue, theDeadLetterQueue, theConnectionMonitor, new TRequestDispatcher());
		}

		private void Initialize(IRequestQueue theRequestQueue, IRequestQueue theDeadLetterQueue, IConnectionMonitor theConnectionMonitor, IRequestDispatcher theRequestDispatcher)
		{
			Guard.VerifyArgumentNotNull(theRequestQueue, "requestQueue");
			Guard.VerifyArgumentNotNull(theDeadLetterQueue, "deadLetterQueue");
			Guard.VerifyArgumentNotNull(theConnectionMonitor, "connectionMonitor");
			Guard.VerifyArgumentNotNull(theRequestDispatcher, "requestDispatcher");

			_requestQueue = theRequestQueue;
			_requestDispatcher = theRequestDispatcher;
			_deadLetterQueue = theDeadLetterQueue;
			_connectionMonitor = theConnectionMonitor;
			_worker = new RequestWorker(this);
		}

		public IRequestQueue RequestQueue
		{
			get { return _requestQueue; }
		}

		public IRequestQueue DeadLetterQueue
		{
			get { return _deadLetterQueue; }
		}

		public IConnectionMonitor ConnectionMonitor
		{
			get { return _connectionMonitor; }
		}

		public static RequestManager Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (_syncRoot)
					{
						if (_instance == null)
						{
							_instance = new RequestManager();
						}
					}
				}

				return _instance;
			}
		}

		public void StartAutomaticDispatch()
		{
			// Unlocked fast check. It is repeated under _syncRoot because two callers can both
			// pass it before either sets AutomaticDispatcherRunning.
			if (AutomaticDispatcherRunning || !_connectionMonitor.IsConnected)
				return;

			lock (_syncRoot)
			{
				if (AutomaticDispatcherRunning || !_connectionMonitor.IsConnected)
					return;

				_worker.TryStart();
				_requestQueue.RequestEnqueued += OnAutomaticDispatch;
				_connectionMonitor.ConnectionStatusChanged += OnConnectionDispatch;

				// The initial pulse covers requests queued before the RequestEnqueued handler was
				// attached, since those raised no event.
				DispatchAllPendingRequestsForConnection();

				AutomaticDispatcherRunning = true;
			}
		}

		public void StopAutomaticDispatch()
		{

			if (!AutomaticDispatcherRunning)
				return;

			lock (_syncRoot)
			{
				if (!AutomaticDispatcherRunning)
					return;

				// Handlers are detached before the worker stops, so a late event cannot restart
				// the worker after the stop.
				_connectionMonitor.ConnectionStatusChanged -= OnConnectionDispatch;
				_requestQueue.RequestEnqueued -= OnAutomaticDispatch;
				_worker.TryStop();

				AutomaticDispatcherRunning = false;
			}
		}

		protected void DispatchAllPendingRequestsForConnection()
		{
			_worker.DispatchRequests();
		}

		internal bool AutomaticDispatcherRunning
		{
			get; private set;
		}

		public void CancelCurrentRequest()
		{
			_worker.CancelCurrentRequest();
		}

		protected virtual void ResetInstance()
		{
			if (AutomaticDispatcherRunning)
			{
				StopAutomaticDispatch();
			}

			DisposeWhenRequired(_requestQueue);
			DisposeWhenRequired(_requestDispatcher);
			DisposeWhenRequired(_deadLetterQueue);
			DisposeWhenRequired(_connectionMonitor);
			DisposeWhenRequired(_worker);
			// Clearing _instance lets the next Instance access build a fresh manager. That manager
			// must be initialized again before use.
			_instance = null;
		}

		static void DisposeWhenRequired(Object target)
		{
			var disposable = target as IDisposable;
			if (disposable != null)
				disposable.Dispose();
		}

		private void OnAutomaticDispatch(object sender, EventArgs args)
		{
			lock (_syncRoot)
			{
				if (_connectionMonitor.IsConnected)
				{
					DispatchAllPendingRequestsForConnection();
				}
			}
		}

		private void OnConnectionDispatch(object sender, EventArgs args)
		{
			lock (_syncRoot)
			{
				if (_connectionMonitor.IsConnected)
				{
					// TryStart returns early when the worker is already running, and only records
					// a restart when a cancel is in progress, so repeated connection events are
					// harmless.
					_worker.TryStart();
					DispatchAllPendingRequestsForConnection();
				}
				else
				{
					_worker.TryStop();
				}
			}
		}

		internal void OnRequestDispatched(ServiceRequest request, DispatchResult result)
		{
			if (RequestDispatched != null)
			{
				RequestDispatched(this, new RequestDispatchedEventArgs(request, result));
			}
		}

		internal IRequestDispatcher RequestDispatcher
		{
			get { return _requestDispatcher; }
		}

		#region IDisposable Support
		private bool disposedValue = false;

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				disposedValue = true;

				if (disposing)
				{
					// _instance is this object in the singleton case, so the recursive Dispose
					// call returns at once because disposedValue is already set.
					_instance?.Dispose();
					_worker.Dispose();
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			// Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}

	class RequestWorker : IDisposable
	{
		public enum State
		{
			Stopped,
			Running,
			Cancelling
		}

		private readonly object _lock = new object();
		private readonly RequestManager _manager;
		private ServiceRequest _currentRequest;
		private CancellationTokenSource _tokenSource;

		public RequestWorker(RequestManager manager)
		{
			_manager = manager;
			Status = State.Stopped;
		}

		internal void DispatchRequests()
		{
			lock (_manager.RequestQueue.SyncLock)
			{
				Monitor.Pulse(_manager.RequestQueue.SyncLock);
			}
		}

		internal State Status { get; private set; }
		internal bool IsRestartRequested { get; set; }

		public void TryStart()
		{
			// fast check, doesn't require locking
			if (Status == RequestWorker.State.Running)
				return;

			lock (_lock)
			{
				if (Status == RequestWorker.State.Running)
					return;
				// don't allow a restart until the cancel has completed. 
				// if the state was anything else it will be properly restarted
				if (Status == State.Cancelling)
				{
					IsRestartRequested = true;
					return;
				}

				Status = RequestWorker.State.Running;
				IsRestartRequested = false;

				if (!ClientCultureSettings.IsSet)
					ClientCultureSettings.SetFromCurrentThread();

				_tokenSource = new CancellationTokenSource();
				var task = Task.Factory.StartNew(DoWork, _tokenSource.Token);
				handleExceptionsFor(task);
			}
		}

		public void TryStop()
		{
			// fast check, doesn't require locking
			if (Status != RequestWorker.State.Running)
				return;

			// Note: this is not an ideal processing model.  A nicer implentation would be a thread that
			// requests work continously, and blocks when the queue is empty.
			// The reason it is problematic is that getting a request shouldn't require the dispatcher thread
			// to lock, since locking is exclusive it could prevent other threads for entering the queue, which
			// is a bit backwards.
			// Ideally there would be a manual reset event for the queue - then the dispatcher thread would block while
			// the manual rest was false, and any threads enqueing between dispatches would set the event to true.  This
			// would give you the desired behavior that dispatching only occurs when the queue signals that it has work
			// to do.
			// But using a manual reset event has the wrong semantics for pulsing the monitor to allow the blocked thread
			// to cancel or check cancellation.
			lock (_lock)
			{
				if (Status != RequestWorker.State.Running)
					return;

				Status = State.Cancelling;
				// Cancel and Pulse must happen under SyncLock. If the pulse came before the worker
				// entered Wait, the worker would miss the cancellation and block until the next
				// enqueue.
				lock (_manager.RequestQueue.SyncLock)
				{
					_tokenSource.Cancel();
					Monitor.Pulse(_manager.RequestQueue.SyncLock);
				}
			}
		}

		public void CancelCurrentRequest()
		{
			if (_currentRequest != null)
			{
				_currentRequest.Cancel();
			}
		}

		[DebuggerStepThrough]
		private void DoWork(object param)
		{
			var token = (CancellationToken)param;

			try
			{
				WindowsFormsSynchronizationContext.AutoInstall = false;
			}
			catch (TypeInitializationException)
			{
				// Windows Forms cannot start without a display (Mono with no X server), so no
				// control can install its context on this thread either.
			}
			ClientCultureSettings.SetOnThread(Thread.CurrentThread);

			while (true)
			{
				token.ThrowIfCancellationRequested();

				ServiceRequest request = null;

				lock (_manager.RequestQueue.SyncLock)
				{
					// Loop rechecks the count after every wake, so a pulse with an empty queue, or
					// a pulse sent to another waiter, only sends the worker back to waiting. A
					// pulse with no waiter is lost. Any later enqueue still pulses through
					// OnAutomaticDispatch.
					while (_manager.RequestQueue.GetCount() == 0)
					{
						token.ThrowIfCancellationRequested();
						Monitor.Wait(_manager.RequestQueue.SyncLock);
						// TryStop cancels the token and pulses while it holds SyncLock, so a
						// worker blocked in Wait wakes and throws here rather than waiting for the
						// next request.
						token.ThrowIfCancellationRequested();
					}

					// The request is taken while SyncLock is held but dispatched after the lock is
					// released. It is only removed from the queue once it has been dispatched, so
					// producers can keep enqueuing during a long dispatch.
					request = _manager.RequestQueue.GetNextRequest();
				}

				DispatchSingleRequest(request, token);
			}
		}

		/// <summary>
		/// Dispatch a single request, stopping the thread if your connection is not accessible 
		/// </summary>
		/// <param name="request"></param>
		/// <param name="token"></param>
		private void DispatchSingleRequest(ServiceRequest request, CancellationToken token)
		{
			// check for a valid local connection
			if (!_manager.ConnectionMonitor.IsConnected)
			{
				var ssc = request.Connection.ServiceClient as SoapServiceClient;
				if (ssc != null)
				{

					// A null or blank URL makes the Uri constructor throw here, outside the try
					// below, so the exception faults the worker task.
					var uri = new Uri(ssc.URL?.Trim());
					if (!ClientUtility.IsLocalHost(uri.DnsSafeHost))
					{
						TryStop();
					}
				}
				else
				{
					TryStop();
				}
			}

			token.ThrowIfCancellationRequested();

			try
			{
				DispatchRequestInternal(request);
			}
			catch (Exception ex)
			{
				// Treat any exceptions that escape DispatchRequestInternal
				// as opaque failures so that we can't get into an endless
				// loop of death by reprocessing the same failing request
				// repeatedly
				request.Connection.InvokeException(ex, request, Int32.MaxValue);
				TryStop();
			}
		}

		private void DispatchRequestInternal(ServiceRequest request)
		{
			var result = DispatchResult.Expired;

			// A null Expiration never expires. An expired request skips Dispatch, keeps the result
			// Expired, and is still removed and called back.
			if (request.Behavior.Expiration == null || request.Behavior.Expiration >= DateTime.Now)
			{
				try
				{
					_currentRequest = request;
					// _currentRequest is set only for the duration of Dispatch, so
					// CancelCurrentRequest between requests does nothing.
					result = _manager.RequestDispatcher.Dispatch(request);
				}
				catch (Exception)
				{
					result = DispatchResult.Failed;
				}
				finally
				{
					_currentRequest = null;
				}
			}

			// A failure while disconnected leaves the request in the queue so it is retried after
			// reconnecting. A failure while connected is treated as final: it goes to the
			// dead-letter queue and is removed.
			if (result == DispatchResult.Failed)
			{
				if (!_manager.ConnectionMonitor.IsConnected)
				{
					return;
				}

				_manager.DeadLetterQueue.Enqueue(request);
			}

			// Expired and succeeded requests share this path. Both are removed and completed
			// without going to the dead-letter queue.
			_manager.RequestQueue.Remove(request);
			request.InvokeCallback();
			_manager.OnRequestDispatched(request, result);
		}

		private void handleExceptionsFor(Task task)
		{
			task.ContinueWith(t =>
			{
				// this is a common exception type that is thrown when
				// StopAutomaticDispatch() is called so we do not 
				// want to log this unless we are debugging
				foreach (Exception ex in t.Exception.Flatten().InnerExceptions)
				{
					if (ex is OperationCanceledException)
					{
						DiagnosticsLogger.WriteTraceMessage("ClientRequestWorker.handleExceptionsFor: OperationCanceledException was thrown which is normal and expected behavior.");
					}
					else
					{
						DiagnosticsLogger.WriteError(ex, null);
					}
				}

				// Only faulted tasks reach this continuation, and cancellation surfaces as a fault
				// because DoWork throws. So this is the one place where Status returns to Stopped
				// and a deferred restart is honoured.
				lock (_lock)
				{
					Status = State.Stopped;
					// don't allow a restart until the cancel has completed
					if (IsRestartRequested)
					{
						// TryStart takes _lock again on this same thread. Monitor locks are
						// reentrant, so this does not deadlock.
						TryStart();
					}
				}
			}, TaskContinuationOptions.OnlyOnFaulted);
		}
		#region IDisposable Support
		private bool disposedValue; // To detect redundant calls

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					_tokenSource?.Dispose();
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}

	[Serializable]
	public class ReturnCallbackException : Exception
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ReturnCallbackException() { }

		/// <summary>
		/// Constructor that sets the exception message.
		/// </summary>
		/// <param name="message">Message describing the exception.</param>
		public ReturnCallbackException(string message) : base(message) { }

		/// <summary>
		/// Constructor that sets the exception message, as well as the
		/// inner exception.
		/// </summary>
		/// <param name="message">Message describing the exception.</param>
		/// <param name="innerException">
		/// Exception that is wrapped by this ReturnCallbackException.
		/// </param>
		public ReturnCallbackException(string message, Exception innerException)
			: base(message, innerException) { }

		/// <summary>
		/// Serialization constructor.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected ReturnCallbackException(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }
	}
	class SecurityClientChannelSinkProvider : IClientChannelSinkProvider
	{
		private IClientChannelSinkProvider _next = null;

		public SecurityClientChannelSinkProvider(IDictionary properties, ICollection providerData)
		{
		}

		public SecurityClientChannelSinkProvider() { }

		public IClientChannelSink CreateSink(IChannelSender channel, string url, Object remoteChannelData)
		{
			if (_next == null)
				throw new InvalidOperationException("Cannot create new sink, SecurityClientChannelSinkProvider requires the next sink provider.");

			// The next provider must be set before the channel builds sinks, because every sink
			// wraps the sink from the next provider.
			return new SecurityClientChannelSink(_next.CreateSink(channel, url, remoteChannelData));
		}

		public IClientChannelSinkProvider Next
		{
			get { return _next; }
			set { _next = value; }
		}
	}

	public abstract class ServiceRequest : IAsyncResult, IDisposable
	{
		OfflineBehavior _behavior;
		ServiceConnectionBase _connection;
		readonly Guid _id;
		AsyncCallback _callback;
		IRequestQueue _queue;
		Object _state;

		internal ManualResetEvent _waitHandle = new ManualResetEvent(false);
		private bool _isComplete;

		internal ServiceRequest(ServiceConnectionBase connection, AsyncCallback callback)
		{
			Guard.VerifyArgumentNotNull(connection, "connection");

			_connection = connection;
			_callback = callback;
			_behavior = new OfflineBehavior();
			_id = Guid.NewGuid();
		}

		public void Cancel()
		{
			Abort();
		}

		internal OfflineBehavior Behavior
		{
			get { return _behavior; }
			set { _behavior = value; }
		}

		internal Guid RequestId
		{
			get { return _id; }
		}

		internal abstract ResponseList ResponseList { get; }
		internal abstract IEnumerable<Guid> RequestGuids { get; }
		internal abstract DispatchResult? Execute();

		internal ServiceConnectionBase Connection
		{
			get { return _connection; }
		}

		internal void InvokeCallback()
		{
			// The flag is set before the callback runs, so the callback sees IsCompleted as true.
			// Threads waiting on the handle are released only after the callback returns.
			_isComplete = true;

			if (_callback != null)
			{
				_callback.Invoke(this);
			}

			_waitHandle.Set();
		}

		internal IRequestQueue RequestQueue
		{
			get { return _queue; }
			set { _queue = value; }
		}

		internal virtual bool CanTimeout
		{
			get { return true; }
		}

		public virtual void RequestComplete()
		{
		}

		protected abstract void Abort();

		internal static void AbortServiceClient(IServiceClient serviceClient)
		{
			if (serviceClient is SoapServiceClient client)
			{
				client.Abort();
			}
		}
		#region IAsyncResult Members

		/// <summary>
		/// Gets or sets One or more arbitrary objects associated with the request. This can be
		/// used to identify a request.
		/// </summary>
		/// <value></value>
		/// <returns>An object specified in the constructor of the
		/// <see cref="T:Meldanix.Services.Client.ServiceRequest"/> class.</returns>
		public object AsyncState
		{
			get { return _state; }
			set { _state = value; }
		}

		/// <summary>
		/// Gets A <see cref="T:System.Threading.WaitHandle"/> that can be used to wait until
		/// a given request has completed.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// A <see cref="T:System.Threading.WaitHandle"/>
		/// </returns>
		public WaitHandle AsyncWaitHandle
		{
			get
			{
				// Sets the handle again in case IsCompleted was reported without a prior Set, so
				// waiters never block on a request that is already complete.
				if (IsCompleted)
				{
					_waitHandle.Set();
				}

				return _waitHandle;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the request was completed synchronously.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// Always returns false.
		/// </returns>
		public bool CompletedSynchronously
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the the <see cref="T:Meldanix.Services.Client.ServiceRequest"/> has finished processing, indicating
		/// that a result is available.
		/// </summary>
		/// <value></value>
		/// <returns>
		/// True if the request is complete, false if the request is still processing at the time
		/// of the call.
		/// </returns>
		public bool IsCompleted
		{
			get { return _isComplete; }
			internal set
			{
				_isComplete = value;

				if (IsCompleted)
				{
					_waitHandle.Set();
				}
			}
		}

		#endregion

		#region IDisposable Members
		public virtual TimeSpan TotalRequestTime
		{
			// TimeSpan.MinValue means no timing is available. Subclasses that measure time
			// override this.
			get { return TimeSpan.MinValue; }
		}

		public ExecutePerformanceProfileArgs PerformanceArgs { get; set; }

		#region IDisposable Support
		private bool disposedValue = false; // To detect redundant calls
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					_waitHandle.Dispose();
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
		#endregion
	}

	class RequestListServiceRequest : ServiceRequest
	{
		readonly RequestList _requestList;
		ResponseList _responseList;
		bool _isExecuting;
		Stopwatch _stopwatch;
		internal RequestListServiceRequest(ServiceConnectionBase connection, RequestList requestList, AsyncCallback callback)
			: base(connection, callback)
		{
			// The stopwatch starts before argument validation, so TotalRequestTime counts from
			// construction until RequestComplete.
			_stopwatch = Stopwatch.StartNew();

			Guard.VerifyArgumentNotNull(requestList, "requestList");
			_requestList = requestList;
		}

		public override TimeSpan TotalRequestTime
		{
			get { return _stopwatch.Elapsed; }
		}

		internal RequestList RequestList
		{
			get { return _requestList; }
		}

		internal override ResponseList ResponseList
		{
			get
			{
				return _responseList;
			}
		}

		internal override IEnumerable<Guid> RequestGuids
		{
			get
			{
				return from req in _requestList.Cast<Request>() select req.Guid;
			}
		}

		public override void RequestComplete()
		{
			_stopwatch.Stop();
		}

		protected override void Abort()
		{
			// Abort only reaches the service client while Execute is in progress. Cancelling at
			// any other time is ignored.
			if (_isExecuting)
			{
				AbortServiceClient(Connection.ServiceClient);
			}
		}

		internal override DispatchResult? Execute()
		{
			Connection.PrepareRequest(_requestList);
			try
			{
				_isExecuting = true;
				_responseList = Connection.ServiceClient.Execute(_requestList, args => PerformanceArgs = args);
			}
			finally
			{
				_isExecuting = false;
			}
			// we strip exception based Responses from our ServiceException behavior
			// we look to see if it is not found and can call into our Reconnect
			// and resend callback
			// otherwise the request is good.
			try
			{
				// Returns null when the session was lost and a reconnect was requested, so the
				// caller can resend. The outcome is otherwise Succeeded, even when responses carry
				// errors that are not configured to throw.
				if (!lookForSessionNotFound(_responseList))
				{
					return DispatchResult.Succeeded;
				}
			}
			catch (Exception e)
			{
				// Any exception from session handling or ServiceException is wrapped in a
				// ReturnCallbackException with an empty message, and the original is kept as the
				// inner exception.
				throw new ReturnCallbackException("", e);
			}
			return null;
		}

		/// <summary>
		/// returns true if the session was lost and the request should be resent after reconnecting,
		/// false otherwise. This loops throug the responseList and finds not found. If it does find it
		/// it asks the connection whether to disconnect or to reconnect and resend.
		/// </summary>
		/// <param name="responseList"></param>
		/// <returns></returns>
		private bool lookForSessionNotFound(ResponseList responseList)
		{
			foreach (Response reply in responseList)
			{
				if (reply.Error != null)
				{
					// An ordinal match on the error code means the code must equal SessionNotFound
					// exactly, including case.
					if (string.Compare(reply.Error.ErrorCode, ServiceError.SessionNotFound, StringComparison.Ordinal) == 0)
					{
						// Only the first session-lost reply is acted on, because both valid
						// actions return immediately.
						var action = Connection.OnSessionLost();

						switch (action)
						{
							case SessionAction.Disconnect:
								return false;

							case SessionAction.ReconnectAndResend:
								Connection.Reconnect();
								return true;

							default:
								throw new InvalidOperationException("Invalid SessionAction.");
						}
					} // REPORT ERROR
					if (ServiceClientConfiguration.Instance.AlwaysThrowServiceExceptions)
					{
						throw new ServiceException(reply.Error);

					}
				}
			}

			return false;
		}
	}

	public class LocalServiceClient : IServiceClientInternal
	{
		private static readonly object _lock = new object();
		private static Type _dispatcherType;
		private static MethodInfo _dispatchMethod;
		private static Assembly _asm;

		public IResponseList Execute(IRequestList requestList)
		{
			return DispatchMethod.Invoke(Dispatcher, new object[] { requestList }) as IResponseList;
		}

		private static Assembly MeldanixServices
		{
			get
			{
				// Each lazy member is initialized under the shared static lock, so the assembly,
				// type and method are resolved at most once per process.
				lock (_lock)
				{
					if (_asm == null)
						_asm = Assembly.Load("Meldanix.Services");
				}

				return _asm;
			}
		}

		private static Type DispatcherType
		{
			get
			{
				lock (_lock)
				{
					if (_dispatcherType == null)
					{
						_dispatcherType = MeldanixServices.GetType("Meldanix.Services.Dispatcher");
					}
				}
				return _dispatcherType;
			}
		}


		private static MethodInfo DispatchMethod
		{
			get
			{
				lock (_lock)
				{
					if (_dispatchMethod == null)
					{
						// Looks up an instance method named DispatchAll, public or not, that takes
						// exactly one RequestList. If none exists, the result is null and Execute
						// then throws.
						_dispatchMethod = DispatcherType.GetMethod("DispatchAll",
							BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
							null,
							new Type[] { typeof(RequestList) },
							new ParameterModifier[] { });
					}
				}
				return _dispatchMethod;
			}
		}

		private object Dispatcher
		{
			get
			{
				// The per-instance dispatcher is created lazily without a lock, so concurrent
				// first calls on one client can each construct a dispatcher.
				if (_dispatcher == null)
				{
					ConstructorInfo dispatcherCtor = DispatcherType.GetConstructor(
						BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
						null,
						Type.EmptyTypes,
						null);

					_dispatcher = dispatcherCtor.Invoke(new object[] { });

				}
				return _dispatcher;
			}
		}

		private object _dispatcher;

		public IAsyncResult BeginExecute(IRequestList requestList, AsyncCallback callback, object asyncState)
		{
			throw new Exception("Method not implemented on LocalServiceClient");
		}

		public IResponseList EndExecute(IAsyncResult asyncResult)
		{
			throw new Exception("Method not implemented on LocalServiceClient");
		}

		string IServiceClientInternal.Ping()
		{
			throw new NotImplementedException();
		}

		ResponseList IServiceClientInternal.Execute(RequestList requestList)
		{
			// If the returned list is not a ResponseList, the "as" cast yields null rather than
			// throwing.
			return Execute(requestList) as ResponseList;
		}

		ResponseList IServiceClientInternal.Execute(RequestList requestList, Action<ExecutePerformanceProfileArgs> action)
		{
			// The performance callback is never invoked for local dispatch.
			return Execute(requestList) as ResponseList;
		}

		bool IServiceClientInternal.IsAlwaysConnected
		{
			get { return true; }
		}

		string IServiceClientInternal.OB_Token
		{
			get; set;
		}
	}

	class RemotingServiceClient : IServiceClientInternal
	{
		IServiceClientInternal wrappedClient;
		bool isForwarding;

		internal RemotingServiceClient(IServiceClientInternal wrappedClient, bool isForwarding)
		{
			this.wrappedClient = wrappedClient;
			this.isForwarding = isForwarding;
		}

		public IResponseList Execute(IRequestList requestList)
		{
			// The direct cast throws InvalidCastException when the list is not a RequestList.
			return Execute((RequestList)requestList);
		}

		public IAsyncResult BeginExecute(IRequestList requestList, AsyncCallback callback, object asyncState)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public IResponseList EndExecute(IAsyncResult asyncResult)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public string Ping()
		{
			return wrappedClient.Ping();
		}

		public ResponseList Execute(RequestList requestList)
		{
			return Execute(requestList, null);
		}

		public ResponseList Execute(RequestList requestList, Action<ExecutePerformanceProfileArgs> action)
		{
			RequestList myrequestlist = requestList;

			// A forwarding client passes the language codes through unchanged. Otherwise the
			// calling thread's culture and UI culture are stamped onto the request list, which
			// changes the caller's object in place.
			if (!isForwarding)
			{
				myrequestlist.LanguageCode = Thread.CurrentThread.CurrentCulture.Name;
				myrequestlist.LanguageCodeUI = Thread.CurrentThread.CurrentUICulture.Name;
			}

			return wrappedClient.Execute(myrequestlist, action);
		}

		bool IServiceClientInternal.IsAlwaysConnected
		{
			get { return false; }
		}
		string IServiceClientInternal.OB_Token
		{
			get { return wrappedClient.OB_Token; }
			set { wrappedClient.OB_Token = value; }
		}
	}
}
