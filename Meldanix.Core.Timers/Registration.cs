/*
 * Manages the timers that one configured data source assigns to this machine's workstation. Timer
 * definitions are read from the data store through DataAccess and kept in four lazily built
 * caches: all timers, handler-sorted timers, and the subsets owned by this workstation in each of
 * those orders. The caches are filled under syncLock and set back to null whenever registration
 * changes. loadTimers turns the owned definitions into TimerBase instances once; StartTimers and
 * StopTimers act on that list, and RegisterTimer, UnregisterTimer and ApplyTimers change both the
 * data store and the list. Each timer reports state changes to the Server through its TimerChanged
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Services;
using Meldanix.Logging;
using System.Threading;
namespace Meldanix.Core.Timers
{
    public class Registration
    {
        /// <summary>
        /// Taken only while a definition cache is being built or, in GetModifiedTimers, while
        /// modified timers are merged in.
        /// </summary>
        private object syncLock;

        private RegistrationInfo		regInfo;
        private TimerInfoList       	timerDefinitions;
        private TimerInfoList       	sortedTimerDefinitions;
        /// <summary>
        /// Definitions whose AssignedWorkstationId equals workstationId, filtered from
        /// timerDefinitions by GetMyTimers.
        /// </summary>
        private TimerInfoList       	myTimerDefinitions;
        private TimerInfoList       	mySortedTimerDefinitions;
        /// <summary>
        /// TimerBase instances, each tagged with its TimerInfo. The field is null until loadTimers
        /// first runs; after that, StartTimers, StopTimers and the register methods reuse the same
        /// list.
        /// </summary>
        private ArrayList				myTimers;
        /// <summary>
        /// Stays -1 when the data source has no workstation record, so only timers assigned to -1
        /// would count as owned.
        /// </summary>
        private long					workstationId;
        private Server					server;
        /// <summary>
        /// Set by StartTimers and cleared by StopTimers; ApplyTimers uses it to decide whether
        /// newly registered timers start right away.
        /// </summary>
        private bool					runningTimers;

        /// <summary>
        /// AssignedWorkstationId value marking a timer that is not yet claimed; GetMyTimers and
        /// GetMySortedTimers claim such timers for this workstation while building their lists.
        /// </summary>
        public const int	autoAssignTimer = -100;
        /// <summary>
        /// Looks up the workstation record for the data source and logs any exception instead of
        /// throwing it, so lookup errors do not stop construction. The session pool is created
        /// later, on the first Connect.
        /// </summary>
        public Registration(RegistrationInfo info, Server server)
        {
            this.regInfo = info;
            this.workstationId = -1;
            this.syncLock = new Object();

            try
            {
                Workstation ws = Workstation.GetWorkstation(regInfo.DataSource);

                if (ws != null)
                    this.workstationId = ws.ID;
                else
                    ErrorViewerWriter.Write(0, "Workstation Registration not found for timer service machine", Microsoft.Extensions.Logging.LogLevel.Error);

                this.server = server;
            }
            catch( Exception exception)
            {
                ErrorViewerWriter.Write(exception, (string)null, Microsoft.Extensions.Logging.LogLevel.Error);
            }

            runningTimers = false;
            _pool = null;
        }

        public RegistrationInfo Info
        {
            get { return regInfo; }
        }

        /// <summary>
        /// Session pool for this data source, created by the first Connect and reused by later
        /// calls and by Disconnect.
        /// </summary>
        private Pool<Session> _pool;
        /// <summary>
        /// On first use, builds the pool from the registration's credentials plus a signed
        /// "serviceLogin:true" property, stored in a case-insensitive dictionary. Each call then
        /// acquires one session. If pool creation or Acquire throws, the exception reaches the
        /// caller, and Server.initRegistrations relies on that to mark the data source invalid.
        /// </summary>
        public Session Connect()
        {
            Session session = null;
            try
            {
                if( _pool == null )
                {
                    Dictionary<string, string> properties = new Dictionary<string, string>( StringComparer.InvariantCultureIgnoreCase );
                    string serviceLoginProperty = SignedPropertyUtility.CreateSignedProperty( "serviceLogin:true", regInfo.DataSource );
                    properties.Add( "trustedAPI", serviceLoginProperty ); 

                    _pool = AppServices.GetPool( regInfo.DataSource, regInfo.UserName, regInfo.Password, properties );
                }

                session = _pool.Acquire();
            }
            finally
            {
                if (_pool != null)
                {
                    if (session != null)
                    {
                    }
                }
            }

            return session;
        }

        /// <summary>
        /// Returns a session obtained from Connect to the pool and ignores null. A prior Connect is
        /// required so that _pool exists.
        /// </summary>
        public void Disconnect(Session session)
        {
            if( session != null )
                _pool.Release( session );
        }

        /// <summary>
        /// Builds the timer instances if needed and starts them one at a time with a 100 ms pause
        /// after each. For example, five timers take at least half a second before runningTimers is
        /// set.
        /// </summary>
        public void StartTimers()
        {
            ArrayList timers = loadTimers();

            foreach( TimerBase timer in timers )
            {
                timer.Start();

                Thread.Sleep(100);
            }

            runningTimers = true;

        }

        /// <summary>
        /// Uses the same cached instance list as StartTimers; if StartTimers never ran, loadTimers
        /// first creates the instances that are then stopped.
        /// </summary>
        public void StopTimers()
        {
            ArrayList timers = loadTimers();

            foreach( TimerBase timer in timers )
            {
                timer.Stop();
            }

            runningTimers = false;
        }

        /// <summary>
        /// Claims the timer in the data store for this workstation, creates its instance and starts
        /// it if asked. It throws before changing anything if the ID is already owned, and
        /// registerWorkstation throws if another workstation holds the timer.
        /// </summary>
        public void RegisterTimer(TimerInfo timerInfo, bool start)
        {
            // Local list of owned TimerInfo objects, distinct from the field this.myTimers, which
            // holds TimerBase instances.
            TimerInfoList	myTimers = GetMyTimers(false);

            for( int i=0;  i < myTimers.Count; i++ )
            {
                TimerInfo timer = myTimers[i] as TimerInfo;

                if (timer.ID == timerInfo.ID)
                    throw new Exception("Timer is already assigned to this registration.");
            }

            registerWorkstation(timerInfo);

            TimerBase newTimer =  createTimerInstance(timerInfo);

            if (start)
                newTimer.Start();

            this.myTimers.Add(newTimer);
            // This also adds to the cached owned list, which the next lines discard so that the
            // following read reloads ownership from the data store.
            myTimers.Add(timerInfo);

            // invalidate timer information cache
            this.mySortedTimerDefinitions = null;
            this.myTimerDefinitions = null;
            this.timerDefinitions = null;
            this.sortedTimerDefinitions = null;
        }

        /// <summary>
        /// Releases the timer's workstation claim in the data store, then stops and removes its
        /// running instance. Throws if the ID is not in the owned list.
        /// </summary>
        public void UnregisterTimer(TimerInfo timerInfo)
        {
            TimerInfoList myTimers = GetMyTimers(false);

            if( myTimers.Find(timerInfo.ID) == null )
                throw new Exception("Timer is not registered.");

            unregisterWorkstation(timerInfo);

            foreach( TimerBase timer in this.myTimers )
            {
                TimerInfo info = timer.Tag as TimerInfo;

                if( info.ID == timerInfo.ID )
                {
                    timer.Stop();
                    this.myTimers.Remove(timer);
                    myTimers.Remove(timerInfo.ID);
                    // The loop must end here, because continuing a foreach after removing from
                    // this.myTimers would throw InvalidOperationException.
                    break;
                }
            }

            // invalidate timer information cache
            this.mySortedTimerDefinitions = null;
            this.myTimerDefinitions = null;
            this.timerDefinitions = null;
            this.sortedTimerDefinitions = null;
        }

        /// <summary>
        /// Loads every timer definition from the data store on the first call and caches the
        /// result. The null check is repeated inside the lock so that two threads passing the first
        /// check still load only once.
        /// </summary>
        public TimerInfoList GetTimers()
        {
            if (timerDefinitions == null)
            {
                lock( syncLock )
                {
                    if (timerDefinitions == null)
                    {
                        DataAccess data = new DataAccess(Info.DataSource);
                        timerDefinitions = new TimerInfoList( data.GetTimers() );
                    }
                }
            }

            return timerDefinitions;
        }

        /// <summary>
        /// This function will get modified timers from the iTimer table; it currently ONLY gets modified
        /// snooze timers.  If more timer modification functions are required later on, modify the below function.
        /// </summary>
        /// <param name="columnValue"></param>
        /// <returns></returns>
        public TimerInfoList GetModifiedTimers(string columnValue)
        {
            // Merges into the cached list itself, so every later GetTimers caller sees the new
            // data. For example, cached IDs 1, 2, 3 with modified timer 2 still give three
            // entries, with 2 now holding the reloaded data.
            TimerInfoList definitions = GetTimers();

            lock (syncLock)
            {
                DataAccess data = new DataAccess(Info.DataSource);

                TimerInfoList modifiedTimers = new TimerInfoList(data.GetModifiedTimers(columnValue));

                foreach (TimerInfo item in modifiedTimers)
                {
                    //Remove the old timer and add the one with the new information to the timerDefinitions list;
                    definitions.Remove(item.ID);
                    definitions.Add(item);
                }
            }

            return definitions;
        }

        /// <summary>
        /// Same double-checked lazy load as GetTimers, with its own cache; the list order comes
        /// from DataAccess.GetHandlerSortedTimers.
        /// </summary>
        public TimerInfoList GetHandlerSortedTimers()
        {
            if( sortedTimerDefinitions == null )
            {
                lock( syncLock )
                {
                    if( sortedTimerDefinitions == null )
                    {
                        DataAccess data = new DataAccess(Info.DataSource);
                        sortedTimerDefinitions = new TimerInfoList( data.GetHandlerSortedTimers() );
                    }
                }
            }

            return sortedTimerDefinitions;
        }

        /// <summary>
        /// Filters all timers down to those assigned to this workstation and keeps their source
        /// order; passing true delegates to GetMySortedTimers. The result stays cached until a
        /// register, unregister or statistics reset clears it.
        /// </summary>
        public TimerInfoList GetMyTimers(bool bSortedByProcessor)
        {

            if( bSortedByProcessor )
                return GetMySortedTimers();

            if( myTimerDefinitions == null )
            {
                lock( syncLock )
                {
                    if( myTimerDefinitions == null )
                    {
                        TimerInfoList	resultList = new TimerInfoList();
                        TimerInfoList	timerList = GetTimers();

                        foreach( TimerInfo timer in timerList)
                        {
                            // Auto-assign timers are claimed before the ownership test. If another
                            // workstation already holds one, registerWorkstation throws and the
                            // cache stays null.
                            if (timer.AssignedWorkstationId == autoAssignTimer)
                                registerWorkstation(timer);

                            if( timer.AssignedWorkstationId == this.workstationId )
                                resultList.Add(timer);
                        }

                        myTimerDefinitions = resultList;
                    }
                }
            }

            return myTimerDefinitions;
        }

        /// <summary>
        /// Applies the same filtering and auto-assign claiming as GetMyTimers to the handler-sorted
        /// list, so owned timers keep that order.
        /// </summary>
        public TimerInfoList GetMySortedTimers()
        {
            if( mySortedTimerDefinitions == null )
            {
                lock( syncLock )
                {
                    if( mySortedTimerDefinitions == null )
                    {
                        TimerInfoList	resultList = new TimerInfoList();
                        TimerInfoList	timerList = GetHandlerSortedTimers();

                        foreach( TimerInfo timer in timerList)
                        {
                            if (timer.AssignedWorkstationId == autoAssignTimer)
                                registerWorkstation(timer);

                            if( timer.AssignedWorkstationId == this.workstationId )
                                resultList.Add(timer);
                        }

                        mySortedTimerDefinitions = resultList;
                    }
                }
            }

            return mySortedTimerDefinitions;

        }
        /// <summary>
        /// Makes the owned set match the given array. For example, owned IDs 1, 2, 3 and incoming
        /// 2, 3, 4 give newTimers {4} and deadTimers {1}. Timer 4 is registered (and started only
        /// if timers are running), then timer 1 is unregistered.
        /// </summary>
        public void ApplyTimers(TimerInfo[] timers)
        {
            TimerInfoList	myTimers = GetMyTimers(false);
            // Changes are collected first and applied afterwards, because RegisterTimer adds to
            // the same cached owned list that is being enumerated here.
            ArrayList		newTimers = new ArrayList();
            ArrayList		deadTimers = new ArrayList();

            // map timers being sent in
            Hashtable		ht = new Hashtable(timers.Length);

            foreach (TimerInfo info in timers)
            {
                // Hashtable.Add throws on a repeated ID, so duplicates in the input end the call
                // before any registration changes.
                ht.Add( info.ID, info);

                if (null != myTimers.Find(info.ID))
                    continue;

                newTimers.Add( info );
            }

            // now find timers we thought we had that aren't in the new set

            foreach (TimerInfo info in myTimers)
            {
                if (ht.ContainsKey( info.ID))
                    continue;

                else
                    deadTimers.Add( info );
            }

            // register new timers
            foreach (TimerInfo info in newTimers)
                this.RegisterTimer(info, this.runningTimers);

            // unregister dead timers
            foreach (TimerInfo info in deadTimers)
                this.UnregisterTimer(info);

            return;
        }

        /// <summary>
        /// Resets statistics in the data store, clears every definition cache and gives the
        /// supplied TimerInfo to the matching running instance. Returns the same object it
        /// received.
        /// </summary>
        public TimerInfo ResetTimerStatistics(TimerInfo timerInfo)
        {
            DataAccess data = new DataAccess( regInfo.DataSource );
            data.ResetStatistics(timerInfo.DataObject);

            this.myTimerDefinitions = null;
            this.mySortedTimerDefinitions = null;
            this.sortedTimerDefinitions = null;
            this.timerDefinitions = null;

            // Matches on the Tag set by createTimerInstance. Tag keeps the earlier TimerInfo; only
            // Info is replaced.
            foreach( TimerBase timer in myTimers )
            {
                TimerInfo info = timer.Tag as TimerInfo;

                if( info.ID == timerInfo.ID )
                {

                    timer.Info = timerInfo;
                    break;
                }
            }

            return timerInfo;
        }

        /// <summary>
        /// The data store call returns false when another workstation already holds the timer, and
        /// that result becomes an exception here.
        /// </summary>
        private void registerWorkstation(TimerInfo timerInfo)
        {
            DataAccess data = new DataAccess( regInfo.DataSource );
            if( ! data.RegisterWorkstation(timerInfo.DataObject, this.workstationId) )
                throw new Exception("Timer is already assigned to another workstation.");
        }

        private void unregisterWorkstation(TimerInfo timerInfo)
        {
            DataAccess data = new DataAccess( regInfo.DataSource );
            data.UnregisterWorkstation( timerInfo.DataObject, this.workstationId);
        }

        /// <summary>
        /// Creates one TimerBase per owned definition the first time and caches the list. Later
        /// calls return the same instances even after the definition caches have been cleared.
        /// </summary>
        private ArrayList loadTimers()
        {
            if( myTimers == null )
            {
                TimerInfoList	info = GetMyTimers(false);
                ArrayList		resultList = new ArrayList();

                foreach( TimerInfo timerInfo in info )
                {
                    TimerBase timer = createTimerInstance(timerInfo);
                    resultList.Add(timer);
                }

                this.myTimers = resultList;
            }

            return myTimers;
        }

        /// <summary>
        /// Picks the concrete timer class from TimerType. Each instance sends state changes to the
        /// Server's TimerChanged and carries its TimerInfo in Tag, which UnregisterTimer and
        /// ResetTimerStatistics match by ID.
        /// </summary>
        private TimerBase createTimerInstance(TimerInfo info)
        {
            TimerBase	newTimer = null;

            switch (info.TimerType)
            {
                case TimerType.RecurringDay:
                    newTimer = new RecurringDayTimer(info, this.server, this);
                    break;
                case TimerType.RecurringInterval:
                    newTimer = new RecurringIntervalTimer(info, this.server, this);
                    break;
            }

            newTimer.TimerChanged += new EventHandler(server.TimerChanged);
            newTimer.Tag = info;

            return newTimer;
        }
    }
}
