/*
 * Publishes the timer service over a .NET Remoting TCP channel and coordinates one Registration
 * per configured data source. Remote callers reach a well-known singleton, and each public method
 * forwards to the static _thisInstance built by Initialize through the private constructor, so
 * Initialize must run before any other call. init loads handler settings, opens the channel and
 * tests each registration's connection, sorting them into valid and invalid tables; start and stop
 * then drive the valid ones. Timers report state through TimerChanged into _timerStates, which
 * QueryState reads.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.Remoting.Channels.Tcp;
using Meldanix.Logging;

namespace Meldanix.Core.Timers
{
    public class Server : MarshalByRefObject
    {
        private enum State
        {
            Uninitialized,
            Idle,
            Running
        }

        /// <summary>
        /// Set once by Initialize; the public members act on this object rather than on the one
        /// they are called on.
        /// </summary>
        private static Server		_thisInstance;
        private int					_port;
        private Configuration		_config;
        private object				_syncLock;
        /// <summary>
        /// Keyed by data source name. A Registration moves to _invalidRegistrations, wrapped as a
        /// RegistrationError, when its connection test or StartTimers fails.
        /// </summary>
        private Hashtable			_validRegistrations;
        private Hashtable			_invalidRegistrations;
        private State				_serverState;

        /// <summary>
        /// StatusCallbackIntf objects, notified in the order they were added, before GetTimers and
        /// GetMyTimers answer.
        /// </summary>
        private ArrayList			_callbacks;
        private object				_timerStatesSync;
        /// <summary>
        /// Latest TimerState per timer ID, written by TimerChanged and read by queryState under
        /// _timerStatesSync.
        /// </summary>
        private Hashtable			_timerStates;

        private static string		_channelName = "TimersTCP";
        private static TcpChannel	_tcpChannel;

        /// <summary>
        /// The remoting singleton is created through this constructor, which leaves every field
        /// unset; that is why work goes through _thisInstance.
        /// </summary>
        public Server()
        {
        }

        /// <summary>
        /// Reads the "Meldanix.Core.Timers" configuration section as a Hashtable. The code uses its
        /// port, handlers, registrations and verbosity keys.
        /// </summary>
        public static Hashtable ServiceConfiguration
        {
            get
            {
                return (Hashtable) ConfigurationManager.GetSection("Meldanix.Core.Timers");
            }
        }

        public static void RegisterClientChannel(string server, int port)
        {
            BinaryServerFormatterSinkProvider serverFormatter = new BinaryServerFormatterSinkProvider();
            // The Full filter level lets object references, such as callback objects, pass through
            // the channel; the default Low level rejects them.
            serverFormatter.TypeFilterLevel = TypeFilterLevel.Full;

            BinaryClientFormatterSinkProvider clientFormatter = new BinaryClientFormatterSinkProvider();

            System.Collections.IDictionary p = new System.Collections.Hashtable();
            p["port"] = port;
            p["name"] = _channelName;

            _tcpChannel = new TcpChannel(p, clientFormatter, serverFormatter);
            ChannelServices.RegisterChannel(_tcpChannel, false);
            RemotingConfiguration.RegisterWellKnownClientType(typeof(Server), String.Format("tcp://{0}:{1}/TimerServer", server, port));
        }

        /// <summary>
        /// Server-side setup: opens the channel on the given port and publishes Server under the
        /// URI TimerServer in Singleton mode, so every client shares one remote object.
        /// </summary>
        public static void RegisterServerChannel(int port)
        {
            BinaryServerFormatterSinkProvider serverFormatter = new BinaryServerFormatterSinkProvider();
            serverFormatter.TypeFilterLevel =  TypeFilterLevel.Full;

            BinaryClientFormatterSinkProvider clientFormatter = new BinaryClientFormatterSinkProvider();

            System.Collections.IDictionary p = new System.Collections.Hashtable();
            p["port"] = port;
            p["name"] = _channelName;

            _tcpChannel = new TcpChannel(p, clientFormatter, serverFormatter);

            ChannelServices.RegisterChannel(_tcpChannel, false);
            RemotingConfiguration.RegisterWellKnownServiceType( typeof(Server), "TimerServer", WellKnownObjectMode.Singleton);
        }

        /// <summary>
        /// Throws on a second call. Returns false when no registration passed its connection test.
        /// </summary>
        public bool Initialize()
        {
            if (_thisInstance != null)
                throw new Exception("Server already initialized");

            Server obj = new Server(true);
            _thisInstance = obj;

            return obj.init();
        }

        public void Start()
        {
            _thisInstance.start();
        }

        public void Stop()
        {
            _thisInstance.stop();
        }

        public void Shutdown()
        {
            ChannelServices.UnregisterChannel(_tcpChannel);
            _tcpChannel.StopListening(null);
        }

        public void RegisterTimer(RegistrationInfo regInfo, TimerInfo timerInfo)
        {
            _thisInstance.registerTimer( regInfo, timerInfo);
        }

        /// <summary>
        /// Stores the new info in the timer's TimerState inside _timerStatesSync. Monitor locks are
        /// re-entrant, so queryState taking the same lock does not block here.
        /// </summary>
        public TimerInfo ResetTimerStatistics(RegistrationInfo regInfo, TimerInfo timerInfo)
        {
            Server obj = _thisInstance;
            TimerInfo newInfo = obj.resetTimerStatistics( regInfo, timerInfo);

            lock( obj._timerStatesSync )
            {
                TimerState state = obj.queryState(timerInfo);
                state.Info = newInfo;
            }

            return newInfo;
        }

        public void RegisterCallback(StatusCallbackIntf callback)
        {
            _thisInstance.registerCallback(callback);
        }

        public TimerState QueryState( TimerInfo timerInfo)
        {
            return _thisInstance.queryState(timerInfo);
        }

        public RegistrationInfo[] GetRegistrations()
        {
            return _thisInstance.getRegistrations();
        }

        public TimerInfo[] GetTimers( RegistrationInfo info)
        {
            return _thisInstance.getTimers(info);
        }

        public TimerInfo[] GetMyTimers( RegistrationInfo info, bool bSorted)
        {
            return _thisInstance.getMyTimers(info, bSorted);
        }
        public void ApplyTimers(RegistrationInfo regInfo, TimerInfo[] timers)
        {
            _thisInstance.applyTimers(regInfo, timers);
        }

        /// <summary>
        /// Registration.createTimerInstance subscribes this handler to every timer. It overwrites
        /// the stored state for the timer's ID, so only the latest event is kept.
        /// </summary>
        public void TimerChanged(object sender, EventArgs args)
        {
            TimerEventArgs timerArgs = args as TimerEventArgs;

            lock( _timerStatesSync )
            {
                _timerStates[timerArgs.Info.ID] = timerArgs.State;
            }
        }

        /// <summary>
        /// Reads the port from configuration; the unboxing cast requires the section to hold it as
        /// an int.
        /// </summary>
        private Server(bool thisServer)
        {
            _port = (int) ServiceConfiguration["port"];
            _serverState = State.Uninitialized;
            _syncLock = new object();
            _validRegistrations = new Hashtable();
            _invalidRegistrations = new Hashtable();
            _callbacks = new ArrayList();
            _timerStatesSync = new object();
            _timerStates =  new Hashtable(100);
        }

        public Configuration Config
        {
            get { return this._config; }
        }

        /// <summary>
        /// Order matters: handlers are loaded into the new Configuration first, then the channel
        /// opens and the state becomes Idle, and only then are registrations built and tested.
        /// </summary>
        private  bool init()
        {
            _config = new Configuration();


            // load handler settings
            ArrayList handlers = (ArrayList) ServiceConfiguration["handlers"];
            foreach (TimerHandlerInfo handler in handlers)
                Config.AddHandler(handler);

            initRemoting();
            _serverState = State.Idle;
            return initRegistrations();
        }

        private void initRemoting()
        {
            RegisterServerChannel(_port);
        }

        /// <summary>
        /// Each configured data source gets a Registration, and a Connect followed by Disconnect
        /// proves it can reach the data store. Any exception sends it to the invalid table,
        /// including the ArgumentException from Hashtable.Add when a name repeats. For example, two
        /// entries for the same source leave the first valid and the second invalid.
        /// </summary>
        private bool initRegistrations()
        {
            Hashtable serviceConfig = ServiceConfiguration;
            ArrayList s = (ArrayList) ServiceConfiguration["registrations"];
            int verbosity = (int) ServiceConfiguration["verbosity"];

            foreach (RegistrationInfo regInfo in s)
            {
                // A verbosity above zero traces each data source name as it is processed.
                if (verbosity > 0)
                    Trace.WriteLine("Registration: " + regInfo.DataSource);

                Registration registration = new Registration(regInfo, this);

                try
                {
                    // test connection//
                    Session data = registration.Connect();
                    registration.Disconnect(data);

                    _validRegistrations.Add( regInfo.DataSource, registration );
                }
                catch (Exception exception)
                {
                    RegistrationError err = new RegistrationError(regInfo, exception);
                    _invalidRegistrations.Add( regInfo.DataSource, err );
                    ErrorViewerWriter.Write(exception, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }

            if (_validRegistrations.Count == 0)
            {
                Trace.WriteLine( "ERROR: No valid registrations/connections found - stopping the service.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts every valid registration under _syncLock and logs any that throws, moving it to
        /// the invalid table. Failed keys are removed after the loop, because removing from a
        /// Hashtable while enumerating it throws InvalidOperationException.
        /// </summary>
        private void start()
        {
            lock (_syncLock)
            {
                ArrayList invalidRegList = new ArrayList();

                foreach (String key in _validRegistrations.Keys)
                {
                    Registration reg = null;

                    try
                    {

                        reg = (Registration) _validRegistrations[ key ];
                        reg.StartTimers();
                    }

                    catch(Exception exception)
                    {
                        RegistrationError err = new RegistrationError(reg.Info, exception);
                        _invalidRegistrations.Add( reg.Info.DataSource, err );
                        invalidRegList.Add(reg.Info.DataSource);
                        ErrorViewerWriter.Write(exception, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                }

                foreach( String key in invalidRegList )
                {
                    _validRegistrations.Remove(key);
                }

                _serverState = State.Running;
            }
        }

        /// <summary>
        /// Stops each valid registration and logs failures so that one error does not keep the
        /// others from stopping, then returns the state to Idle.
        /// </summary>
        private void stop()
        {
            foreach( Registration reg in _validRegistrations.Values )
            {
                try
                {
                    reg.StopTimers();
                }
                catch( Exception exception)
                {
                    ErrorViewerWriter.Write(exception, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }

            _serverState = State.Idle;
        }

        /// <summary>
        /// The Hashtable indexer returns null for an unknown data source, which is why the explicit
        /// exception is thrown. The timer starts at once only while the server is Running.
        /// </summary>
        private void registerTimer(RegistrationInfo info, TimerInfo timerInfo)
        {
            Registration reg = (Registration) _validRegistrations[info.DataSource];

            if (reg == null)
                throw new Exception( String.Format("Registration for {0} is invalid.", info.DataSource));

            reg.RegisterTimer( timerInfo, _serverState == State.Running);
        }

        private TimerInfo resetTimerStatistics(RegistrationInfo info, TimerInfo timerInfo)
        {
            Registration reg = (Registration) _validRegistrations[info.DataSource];

            if (reg == null)
                throw new Exception( String.Format("Registration for {0} is invalid.", info.DataSource));

            TimerInfo newInfo = reg.ResetTimerStatistics( timerInfo);
            return newInfo;
        }

        /// <summary>
        /// Returns null for a timer that has not raised TimerChanged yet.
        /// </summary>
        private TimerState queryState( TimerInfo timerInfo)
        {
            TimerState state = null;

            lock( _timerStatesSync )
            {
                state = (TimerState) _timerStates[timerInfo.ID];
            }

            return state;
        }

        private void registerCallback(StatusCallbackIntf callback)
        {
            _callbacks.Add(callback);
        }

        /// <summary>
        /// Returns valid registrations first, then invalid ones, in an array sized to the sum of
        /// both tables.
        /// </summary>
        private RegistrationInfo[]  getRegistrations()
        {
            RegistrationInfo[]	regInfo = new RegistrationInfo[ _validRegistrations.Count + _invalidRegistrations.Count];
            int					resultIndex = 0;

            foreach (Registration reg in _validRegistrations.Values)
            {
                regInfo[resultIndex++] = reg.Info;
            }

            foreach (RegistrationError err in _invalidRegistrations.Values)
            {
                regInfo[resultIndex++] = err.Info;
            }

            return regInfo;
        }

        /// <summary>
        /// Callbacks are notified before the registration lookup, so they run even when the lookup
        /// then throws.
        /// </summary>
        private TimerInfo[] getTimers( RegistrationInfo info)
        {
            fireRegistrationNotifications(info);

            Registration reg = (Registration) _validRegistrations[info.DataSource];

            if (reg == null)
                throw new Exception( String.Format("Registration for {0} is invalid.", info.DataSource));

            TimerInfoList list = reg.GetTimers();
            return list.ToArray();
        }

        private TimerInfo[] getMyTimers( RegistrationInfo info, bool bSorted)
        {
            fireRegistrationNotifications(info);

            Registration reg = (Registration) _validRegistrations[info.DataSource];

            if (reg == null)
                throw new Exception( String.Format("Registration for {0} is invalid.", info.DataSource));

            TimerInfoList list = reg.GetMyTimers(bSorted);
            return list.ToArray();

        }
        private void applyTimers(RegistrationInfo info, TimerInfo[] timers)
        {
            Registration reg = (Registration) _validRegistrations[info.DataSource];

            if (reg == null)
                throw new Exception( String.Format("Registration for {0} is invalid.", info.DataSource));

            reg.ApplyTimers( timers );
        }

        /// <summary>
        /// Calls each callback synchronously, in list order; an exception from one callback
        /// propagates to the remote caller and the remaining callbacks are skipped.
        /// </summary>
        private void fireRegistrationNotifications(RegistrationInfo info)
        {
            for (int i=0; i < _callbacks.Count; i++)
            {
                StatusCallbackIntf callback = _callbacks[i] as StatusCallbackIntf;
                callback.OnRegistration( info);
            }
        }
    }
}
