using System;
using System.Collections.Generic;
using System.Timers;
using System.Threading;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;
using ElapsedEventHandler = System.Timers.ElapsedEventHandler;
using Meldanix.Impersonation;
using Meldanix.Logging;

namespace Meldanix.Services {
    /// <summary>
    /// SharedTimer allows multiple copies of a product to register for an 
    /// event that runs every N number of minutes. Each instance can register
    /// and there is only one timer running.
    /// 
    /// Interval:
    /// The shortest time supported is 1 minute.
    /// The longest time supported is 1440 minutes (one day)
    /// Every N number of minutes supported is 1 - 1440
    /// 
    /// </summary>
    public static class SharedTimer {
        /// <summary>
        /// Listener intervals are limited to this value. The tick counter does not wrap, so every
        /// allowed interval keeps its phase across days.
        /// </summary>
        private const uint NUM_OF_MINUTES_IN_A_DAY = ( 24 * 60 );
		//One minute
        private static Timer _timer = new Timer( 60000 );
        private static UInt64 _tickCounter = 0;
        private static DateTime _lastFiredTime;

        private static Dictionary<ushort, List<ElapsedEventHandler>> _listeners = new Dictionary<ushort, List<ElapsedEventHandler>>();
        private static object _listenerLock = new object();
        private static readonly WindowsIdentityImpersonationHelper _impersonationHelper;

        static SharedTimer() {
            _timer.Start();
            _timer.Elapsed += new ElapsedEventHandler( onTimerElapsed );
            // AutoReset is false, so the timer fires once per Start and is restarted only after
            // all handlers finish. Slow handlers therefore never overlap.
            _timer.AutoReset = false;
            _lastFiredTime = DateTime.Now;
            _impersonationHelper = WindowsIdentityImpersonationHelper.Create();
        }

        private static void onTimerElapsed( object sender, ElapsedEventArgs e ) {
            //if the local machine time changed, the number of times the 
            //events should fire will change.
            TimeSpan timeElapsed = DateTime.Now.Subtract( _lastFiredTime );
            _lastFiredTime = DateTime.Now;

            // The number of elapsed minutes is worked out from the clock instead of assuming one
            // per firing, so late firings still fire due handlers. For example, 2.5 minutes rounds
            // to 3 ticks. A clock moved backwards gives a negative value, which counts as no
            // ticks.
            UInt64 numberOfTicks = Convert.ToUInt64( Math.Max( 0.0, Math.Round( timeElapsed.TotalMinutes, MidpointRounding.AwayFromZero ) ) );

            List<ElapsedEventHandler> handlersToExecute = new List<ElapsedEventHandler>();

            lock ( _listenerLock ) {
                foreach ( ushort key in _listeners.Keys ) {
                    // Every tick is checked, so a handler runs once for each interval boundary it
                    // crossed. A 1-minute listener after 3 ticks runs three times.
                    for ( ulong i = 1; i <= numberOfTicks; i++ ) {
                        if ( ( _tickCounter + i ) % key == 0 && _listeners[key] != null ) {
                            handlersToExecute.AddRange( _listeners[key] );
                        }
                    }
                }
            }

            // Does not wrap; see the constant above.
            _tickCounter = ( _tickCounter + numberOfTicks );

            // Handlers run outside the lock, so a handler may register new listeners without
            // deadlocking.
            fireElapsedEvent( handlersToExecute, sender, e );

            _timer.Start();
        }

        private static void fireElapsedEvent( List<ElapsedEventHandler> handlersToExecute, object sender, ElapsedEventArgs e ) {
            foreach ( ElapsedEventHandler handler in handlersToExecute ) {
                // Each handler runs under the impersonation helper, and its exception is logged so
                // the remaining handlers and the timer restart still happen.
                try {
                    using ( _impersonationHelper.Impersonate() ) {
                        handler( sender, e );
                    }
                } catch ( Exception error ) {
                    DiagnosticsLogger.WriteError( error, null );
                }
            }
        }

        /// <summary>
        /// Allows a listener to register to an elapsed event that will
        /// fire every N number of minutes
        /// </summary>
        /// <param name="intervalInMinutes">The number of minutes between firings of your event</param>
        /// <param name="handler">The code to execute when the timer fires</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when intervalInMinutes is 0 or more than 1 day.</exception>
        /// <exception cref="System.ArgumentNullException">Thrown when handler is null</exception>
        public static void RegisterTimerListener( UInt16 intervalInMinutes, ElapsedEventHandler handler ) {

            if ( handler == null ) {
                throw new ArgumentNullException( "handler" );
            }

            // The upper bound limits intervals to one day.
            if ( intervalInMinutes < 1 || intervalInMinutes > NUM_OF_MINUTES_IN_A_DAY ) {
                throw new ArgumentOutOfRangeException( "intervalInMinutes",
                    "Specfied interval is 0 or more than a day" );
            }

            lock ( _listenerLock ) {
                List<ElapsedEventHandler> currentListeners;
                if ( !_listeners.TryGetValue( intervalInMinutes, out currentListeners ) ) {
                    currentListeners = new List<ElapsedEventHandler>();
                    _listeners[intervalInMinutes] = currentListeners;
                }

                // Registering the same handler twice makes it fire twice. There is no way to
                // unregister.
                currentListeners.Add( handler );
            }
        }
    }

}
