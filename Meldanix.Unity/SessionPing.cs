// ReSharper disable once CheckNamespace
namespace Meldanix.Unity
{
    using System;
    using System.Threading;

    /// <summary>
    /// Sends a Session\Ping request at regular intervals through the given service client, using
    /// the stored authentication token, driven by a System.Threading.Timer. The timer starts after
    /// DueTime minutes and repeats every Frequency minutes. StopPinging or Dispose ends it for
    /// good, and a disposed instance cannot start again.
    /// </summary>
    internal sealed class SessionPing : IDisposable
    {
        private Timer _appServerFrequencyTimer;
        private bool _isDisposed;

        /// <summary>
        /// Read again on every ping, so assigning a new token changes the token used by later
        /// pings.
        /// </summary>
        internal Meldanix.Types.AuthenticationToken AuthenticationToken { get; set; }

        private TimeSpan _dueTimeSpan = new TimeSpan(0, 5, 0);
        /// <summary>
        /// Whole minutes before the first ping, 5 by default. The value is read only when
        /// StartPinging creates the timer, so later changes do not affect a running timer.
        /// </summary>
        internal int DueTime
        {
            get
            {
                if (_isDisposed)
                {
                    throw Exceptions.ObjectDisposed(this);
                }

                return (int)_dueTimeSpan.TotalMinutes;
            }

            set
            {
                if (_isDisposed)
                {
                    throw Exceptions.ObjectDisposed(this);
                }

                _dueTimeSpan = new TimeSpan(0, value, 0);
            }
        }

        private TimeSpan _frequencyTimeSpan = new TimeSpan(0, 5, 0);
        /// <summary>
        /// Minutes between pings, 5 by default. Like DueTime, it must be set before StartPinging to
        /// take effect.
        /// </summary>
        internal int Frequency
        {
            get
            {
                if (_isDisposed)
                {
                    throw Exceptions.ObjectDisposed(this);
                }

                return (int)_frequencyTimeSpan.TotalMinutes;
            }

            set
            {
                if (_isDisposed)
                {
                    throw Exceptions.ObjectDisposed(this);
                }

                _frequencyTimeSpan = new TimeSpan(0, value, 0);
            }
        }

        internal Public.IServiceClient ServiceClient { get; set; }

        /// <summary>
        /// Both arguments must be non-null, because every ping uses both of them.
        /// </summary>
        internal SessionPing(Public.IServiceClient serviceClient, Meldanix.Types.AuthenticationToken authToken)
        {
            if (serviceClient is null)
            {
                throw ArgumentExceptions.ObjectNull("serviceClient");
            }

            if (authToken is null)
            {
                throw ArgumentExceptions.ObjectNull("authToken");
            }

            ServiceClient = serviceClient;
            AuthenticationToken = authToken;
        }

        private void Dispose(bool isDisposing)
        {
            if (_isDisposed)
            {
                return;
            }

            // Disposing the timer stops further ticks, but a callback that is already running can
            // still finish.
            if (_appServerFrequencyTimer != null)
            {
                _appServerFrequencyTimer.Dispose();
                _appServerFrequencyTimer = null;
            }

            _isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Creates the timer only once, and later calls do nothing while it exists. The checked
        /// casts turn minutes into milliseconds: 5 minutes gives 300000. A span above int.MaxValue
        /// milliseconds, about 35791 minutes, throws OverflowException.
        /// </summary>
        internal void StartPinging()
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            if (_appServerFrequencyTimer == null)
            {
                TimerCallback timerDelegate = new TimerCallback(PingAppServer);
                _appServerFrequencyTimer = new Timer(
                    timerDelegate,
                    null,
                    checked((int)_dueTimeSpan.TotalMilliseconds),
                    checked((int)_frequencyTimeSpan.TotalMilliseconds));
            }
        }

        /// <summary>
        /// Stopping disposes the whole instance, so a later StartPinging throws the disposed-object
        /// exception. Calling this again does nothing.
        /// </summary>
        internal void StopPinging()
        {
            if (_isDisposed)
            {
                return;
            }

            Dispose();
        }

        /// <summary>
        /// Sends the request alone in a RequestList, carrying the current token, and reads the
        /// first response. An error code of SESSION_NOT_FOUND becomes SessionNotFoundException; any
        /// other error becomes ServiceException.
        /// </summary>
        private void Execute(Meldanix.Types.Request request)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            request.AuthenticationToken = (Meldanix.Public.IAuthenticationToken)AuthenticationToken;

            Meldanix.Types.RequestList requestList = new Meldanix.Types.RequestList();
            requestList.Add(request);

            Meldanix.Types.Response response =
                (Meldanix.Types.Response)((Meldanix.Types.ResponseList)ServiceClient.Execute(requestList))[0];

            if (response.Error != null)
            {
                if (response.Error.ErrorCode == "SESSION_NOT_FOUND")
                {
                    throw new SessionNotFoundException(response.Error);
                }

                throw new Meldanix.Public.ServiceException(response.Error);
            }
        }

        // Use an tick object to throw the ping app server method on an interval basis
        private void PingAppServer(object stateInfo)
        {
            // Runs on a thread-pool thread. A missing session stops further pings. Every other
            // exception is swallowed so the next tick simply tries again, because an exception
            // escaping a Timer callback would otherwise end the process.
            try
            {
                Meldanix.Types.Request pingRequest = new Meldanix.Types.Request();
                pingRequest.ServiceProvider = "Unity";
                pingRequest.Name = "Session\\Ping";

                this.Execute(pingRequest);
            }
            catch (SessionNotFoundException)
            {
                StopPinging();
            }
            catch
            {
            }
        }
    }
}
