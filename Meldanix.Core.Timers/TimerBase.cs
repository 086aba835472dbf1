using System;
using System.Diagnostics;
using System.Collections;
using System.Threading;
using Meldanix.Logging;
using Meldanix.Common.Core;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Core.Timers
{
	/// <summary>
	///  The basic timer functionality.   
	/// </summary>
	internal abstract class TimerBase : EventWriterIntf { 
		private DateTime startTime;
		private DateTime endTime;
		private DateTime lastExecutionTime;
		private double timeSpentWorking;
		private DateTime timeStarted;
			
		private TimerStatus timerStatus;
		private WorkStatus workStatus;
		private Thread myThread;
		private bool signaled;
		private ArrayList messages;
		private bool clientConnected;
		private object tag;
		private TimerHandlerBase thb;
		private Server server;
		protected Registration registration;

		private TimerInfo  timerInfo = null; 

		private ProfileWriter _writer = new ProfileWriter("timer", LogLevel.Information);

		/// <summary>
		///  constructs a Timer object.  A Timer represents one request to 
		///  perform a Meldanix Product.Workflow action at a certain time.
		/// </summary>
		/// <param name="info"> the timer's information </param>
		/// <param name="server"> the server on behalf of which the timer works</param>
		/// <param name="registration"> the WVRegistration object used to talk to WorkView </param>
		public TimerBase(TimerInfo info, Server server, Registration registration)
		{
			timerInfo = info;
			
			lastExecutionTime = info.LastRun;
			timerStatus = TimerStatus.Stopped;
			workStatus  = WorkStatus.Idle;

			signaled = false;
			messages = new ArrayList();
			clientConnected = false;
			this.server = server;
			this.registration = registration;
			thb = null;
		}

		/// <summary>
		/// Write a status message 
		/// </summary>
		/// <param name="message"></param>
		public void WriteLine(string message)
		{
			// Messages are stored only while a client is connected, so nothing builds up when
			// nobody reads them.
			if ( clientConnected )
			{
				lock ( messages )
				{
					messages.Add(message);
				}
			}
		}

		// An event that clients can use to be notified whenever the
		// state of the timer changes.
		public event EventHandler TimerChanged;

		/// <summary>
		/// Read any outstanding messages for a client 
		/// </summary>
		/// <returns> the messages </returns>
		public string[] ReadMessages()
		{
			string[] m = null;

			lock ( messages )
			{
				// Taking a copy and clearing under one lock means each message goes to exactly one
				// reader. With no messages this returns an empty array, not null.
				m = (string[]) messages.ToArray(typeof(string));
				messages.Clear();
			}
			
			return m;
		}

		/// <summary>
		///  The client connected 
		/// </summary>
		public void Connect()
		{
			clientConnected = true;
		}
		
		/// <summary>
		///  The client disconnected 
		/// </summary>
		public void Disconnect()
		{
			clientConnected = false;
			// Messages still queued when the client leaves are thrown away.
			lock ( messages )
			{
				messages.Clear();
			}
		}

		/// <summary>
		///   Starts the timer, allowing it to evaluate when the next firing will occur 
		/// </summary>
		public void Start()
		{
			// A paused timer keeps its thread and only flips the status back, so no second thread
			// is created.
			if ( TimerStatus == TimerStatus.Paused ) 
			{
				// This writes the field and skips the property, so TimerChanged is not raised
				// here; the thread reports the change on its next pass.
				timerStatus = TimerStatus.Running;
			} 
			else 
			{
				// timeStarted is the base that Utilization divides by, so it is set only when a
				// new thread starts.
				if ( timerStatus == TimerStatus.Running && myThread != null && myThread.IsAlive )
					return;
				timeStarted = DateTime.Now;
				Thread t = new Thread(new ThreadStart(this.threadProc));

				// myThread is assigned before the thread starts, so the new thread can tell that
				// it is the current worker.
				myThread = t;
				t.Start();
				
				timerStatus = TimerStatus.Running;
			}
		}

		/// <summary>
		///  Stops the the timer causing it to:  1. set the activity flag to stopped, 
		///  2. wait until its thread is not executing, and then 3. to clear the thread
		///  out. 
		/// </summary>
		public void Stop()
		{
			// Setting the activity flag to stopped, means that the thread
			// should not evaluate again.

			timerStatus = TimerStatus.Stopped;
			
			// At this point, the thread is in one of three other states:  
			// (a) Executing a evaluate or execute function; or (b) sleeping 
			// between checks of the service die flag; or (c) Stopped.
						
			// Allow about 15 seconds for the thread to respond to the 
			// die flag that was just set.
			
			int count = 0;
            // Wait only while the thread is Running; a thread sleeping inside nap reports
            // WaitSleepJoin and ends the loop at once, and nap returns within 200 ms once the
            // status reads Stopped.
            while (myThread != null && myThread != Thread.CurrentThread && myThread.ThreadState == System.Threading.ThreadState.Running)
            {
                Thread.Sleep(1000);
                // After more than 15 one-second waits the thread is aborted, and the loop keeps
                // checking its state until it is no longer Running.
                if (count++ > 15 )
                {
                    myThread.Abort();
                }
            }
			// Finally make sure that the thread is cleared.
			myThread = null;
			// Only the working total is reset, not timeStarted, so Utilization counts from the
			// next Start.
			timeSpentWorking = 0;
		}
		
		public void Pause()
		{
			timerStatus = TimerStatus.Paused;
		}
		
		// Signal the running thread to evaluate timers
		public void Signal() { signaled = true; }

		public TimerInfo Info
		{
			set { timerInfo = value; }
			get { return timerInfo; }
		}
		public DateTime LastExecutionTime
		{
			get { return lastExecutionTime; }
		}

		public double Utilization
		{
			get
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - timeStarted;
				// This guards against dividing by zero, for example when the timer has never
				// started and the time difference is zero.
				if ( ts.TotalSeconds ==  0 )
					return 0;
				else
					return ((timeSpentWorking * 100) / ts.TotalSeconds );
			}
		}
              
		public TimerStatus TimerStatus
		{
			set { timerStatus = value; fireTimerChanged(); }
			get { return timerStatus; }
		}

		public WorkStatus WorkStatus
		{
			set { workStatus = value; fireTimerChanged(); }
			get { return workStatus; }
		}

		public object Tag 
		{
			set { tag = value; }
			get { return tag; }
		}

		public bool ClientConnected
		{
			get { return clientConnected;  }
		}
		
		// Sleep for millis in .2 second chunks.   At the end of each test to determine whether
		// the timer is in stopped state.   If it is in stopped state, exit sleep and return
		// a true indication.
		
		private bool nap( int milliseconds)
		{
			int threshold = 200;  
			// Whole 200 ms chunks only. 1000 ms gives 5 naps, and anything under 200 ms means no
			// sleep at all.
			int napLimit = milliseconds / threshold;     
			
			for ( int i = 0; i < napLimit; i++ )
			{
				Thread.Sleep(threshold);
				// Returns early when stopped; Paused does not cut the nap short.
				if ( TimerStatus == TimerStatus.Stopped ) 
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		///  Logs a message to the log file
		/// </summary>
		/// <param name="timerName"></param>
		/// <param name="id"></param>
		/// <param name="message"></param>
		public void LogMessage(string timerName, int id, string message)
		{
			startTime = DateTime.Now;

			var messageObj = new MessageObject(LogLevel.Information, "timer", message);
			messageObj["Name"] = timerName;
			messageObj["ServiceType"] = "Timer";
			messageObj["ID"] = id.ToString();

			_writer.Begin(messageObj);
		}

		/// <summary>
		///  Logs that a timer has commenced execution 
		/// </summary>
		/// <param name="timerName"></param>
		/// <param name="id"></param>
		private void BeginTimer(string timerName, long id)
		{
			startTime = DateTime.Now;

			var messageObj = new MessageObject(LogLevel.Information, "timer", "Execution start.");
			messageObj["Name"] = timerName;
			messageObj["ServiceType"] = "Timer";
			messageObj["ID"] = id.ToString();

			_writer.Begin(messageObj);
		}

		/// <summary>
		///  Logs that a timer has ended execution, prints out an execution
		///  time.
		/// </summary>
		/// <param name="timerName"></param>
		/// <param name="id"></param>
		private void EndTimer(string timerName, long id)
		{
			endTime = DateTime.Now;
			long ticks = endTime.Ticks - startTime.Ticks;
			TimeSpan elapsedTime = new TimeSpan(ticks);

			var messageObj = new MessageObject(LogLevel.Information, "timer", "Execution end. Elapsed time: " + ((long)elapsedTime.TotalMilliseconds).ToString() + " milliseconds");
			messageObj["Name"] = timerName;
			messageObj["ServiceType"] = "Timer";
			messageObj["ID"] = id.ToString();
			messageObj["ElapsedTime"] = ((long)elapsedTime.TotalMilliseconds).ToString();

			_writer.End(messageObj);
		}

		public bool CheckTimerExpiration(TimerInfo Info, DateTime now)
		{
			DateTime epochDate = new DateTime(1964, 1, 1, 12, 0,0);
			// Expiry dates on or before the cutoff count as never expiring; only a later date that
			// has passed expires the timer.
			if( (Info.ExpireDate > epochDate)  && ( now > Info.ExpireDate ) ) 
			{ 
				DataAccess dAccess = new DataAccess(registration.Info.DataSource);
				var messageObj = new MessageObject(LogLevel.Information, "timer", "This timer has expired.");
				messageObj["ServiceType"] = "Timer";
				messageObj["Name"] = Info.ProcessorName;
				messageObj["ID"] = Info.ID.ToString();

				_writer.End(messageObj);

				return true;
			}
			return false;
		}

		// Activities of timer thread - loops forever evaluating and then firing events 
		// that match our criteria.   To stop the thread, the que flag should be set.
		private void threadProc()
		{
			fireTimerChanged();  /// this updates status to "Running", and lets the client end 
							   /// know that a service is active. 
			
			TimerStatus previousFlag = this.TimerStatus;
			while (true)
			{
				// The thread wakes about once a second, so a pause, stop or signal takes effect
				// within about that long.
				nap(1000);  

				// Timer changes to Running status when starting
				if ( previousFlag != this.TimerStatus ) 
				{
					fireTimerChanged();
					previousFlag = TimerStatus;
				}

				if ( this.TimerStatus == TimerStatus.Stopped ) 
				{
					return;
				}
				else if ( this.TimerStatus == TimerStatus.Paused )
				{
					// A paused timer keeps looping without evaluating, so a signal that arrives
					// while paused stays set until the timer resumes.
					continue;
				}

				// A thread left over from before a Stop and a new Start ends here, so only the
				// current worker runs the timer.
				if ( myThread != Thread.CurrentThread )
					return;

				DateTime now = DateTime.Now;

				// Test if the timer has expired
				bool isExpired = CheckTimerExpiration(timerInfo, now);
				// An expired timer ends its thread without setting the status to Stopped.
				if( isExpired )
					return;

				// Evaluate the timer, determine whether it has possibility fire; 
				// Or whether the server has signaled us to start at this moment.
				bool evalWT = Evaluate(now);
				// A pending signal makes the timer fire even when Evaluate returns false.
				if ( evalWT || signaled )
				{
					BeginTimer(timerInfo.ProcessorName, timerInfo.ID);
					try 
					{
						// Do the work.				
						DateTime startTime = DateTime.Now;
						WorkStatus = WorkStatus.Processing;

                        // When Timers need an open Workview session, they
                        // will Connect to it from the Registration object.
                        // The Registration object fetches a connected
                        // Workview session from its sessionAdapter, to
                        // which it has been configured.

						if (thb == null)
						{
							Type ttype = server.Config.GetTimerHandlerByName(timerInfo.ProcessorName);
							if (ttype == null)
							{
								// Calling Stop here runs on the timer's own thread, so it only marks
								// the timer stopped and the thread then returns.
								Stop();
								return;
							}
                            var constructor = ttype.GetConstructor(Type.EmptyTypes);
                            thb = constructor.Invoke(null) as TimerHandlerBase;
						}

						if ( thb == null ) 
						{
							String errormsg = String.Format("Error: Failed to create handler object for {0}, cannot process", timerInfo.ProcessorName);
							ErrorViewerWriter.Write(-1, errormsg, LogLevel.Error);
							Console.WriteLine("Error: Failed to create handler object for {0}, cannot process", timerInfo.ProcessorName);
							Stop();
						}
						// Set up our execution environment
						TimerExecutionContext ctx = new TimerExecutionContext(Info, registration, DateTime.Now, this);
						try {
							// Work Work.
							thb.DoWork(ctx);
						}
						catch ( Exception ex ) {
							ErrorViewerWriter.Write(ex, true, level: LogLevel.Error);
						}

						DateTime endTime = DateTime.Now;
						// The last execution time is updated even when DoWork throws, because the
						// handler exception is caught just above.
						lastExecutionTime = endTime; // Update our last executed time
						
						long ticks = endTime.Ticks - startTime.Ticks;
						TimeSpan elapsedTime = endTime - startTime; 
						// Seconds spent working add up, and Utilization divides them by the
						// seconds since Start. For example, 30 s of work over 600 s gives 5.
						timeSpentWorking += elapsedTime.TotalSeconds;
						
						// Log execution
                        DataAccess dAccess = new DataAccess(ctx.DataSource);
						// The total elapsed milliseconds are recorded. A run of 2.5 s records 2500.
						dAccess.RecordExecution(timerInfo.DataObject, endTime, (int) elapsedTime.TotalMilliseconds);
					}
					catch ( Exception ex ) 
					{
						ErrorViewerWriter.Write(ex, true, level: LogLevel.Error);
					}
					finally
					{
						WorkStatus = WorkStatus.Idle;
						// The signal is cleared in finally, so it covers one run even when the
						// work fails.
						signaled = false;
					}
                    EndTimer(timerInfo.ProcessorName, timerInfo.ID);               
				}
			}
		}

		private void fireTimerChanged()
		{
			// The event is read twice; a handler removed between the check and the call could
			// leave it null.
			if( TimerChanged != null ) 
			{
			   TimerEventArgs e = new TimerEventArgs(Info, WorkStatus, TimerStatus, Utilization, LastExecutionTime);
			   TimerChanged( Info, e );
			}
		}
		
		protected abstract bool Evaluate(DateTime now);
	}

	[ Serializable ]
	public class TimerEventArgs : EventArgs
	{
		private TimerInfo info;
		private TimerState state;

		public TimerEventArgs( TimerInfo info, WorkStatus workStatus, TimerStatus timerStatus) : this(info, workStatus, timerStatus, 0, DateTime.MinValue)
		{
		}

		public TimerEventArgs( TimerInfo info, WorkStatus workStatus, TimerStatus timerStatus, double utilization, DateTime lastExecutionTime)
		{
			this.info = info;
			TimerState t = new TimerState(info, timerStatus, workStatus, utilization, lastExecutionTime);
			state = t;
		}
		public TimerInfo Info
		{
			get { return info; }
		}
		public TimerState State
		{
			get { return state; }
		}
	}


	public class TimerExecutionContext
	{
		private TimerInfo timerInfo;
		private DateTime executionTime;
		private EventWriterIntf eventWriter;
		private Registration registration;
		
		public TimerExecutionContext(TimerInfo info, Registration registration, DateTime executionTime, 
												EventWriterIntf eventWriter)
		{
			timerInfo = info;
			this.executionTime = executionTime;
			this.eventWriter = eventWriter;
			this.registration = registration;
		}

		public TimerInfo TimerInfo 
		{
			get { return timerInfo; }
		}
		public DateTime ExecutionTime
		{
			get { return executionTime; }
		}
		public EventWriterIntf Writer
		{
			get { return eventWriter; }
		}

        public Session Connect()
        {
            return registration.Connect();
        }
		public void Disconnect(Session session)
		{
			registration.Disconnect(session);
		}

        public string DataSource
        {
            get { return registration.Info.DataSource; }
        }
	}

	/// <summary>
	///  Timers produce event messages to the WriteLine() method of this interface
	/// </summary>
	public interface EventWriterIntf
	{
		void WriteLine(string message); 
	}

	/// <summary>
	///  This needs to be public for the remoting interface on the main server.
	/// </summary>
	public abstract class TimerHandlerBase
	{

		// The global timer will fire this method the first time that it 
		// says "ready".  We expect to know the things we need to know to do
		// our work.
		public abstract void DoWork(TimerExecutionContext ctx);

		/// <summary>
		/// Tells the administration console to display a description
		/// of diagnostic meaning in the "workflow action" section of the timer 
		///  dialog.
		/// </summary>
		/// <param name="timerID"></param>
		/// <returns></returns>
		public abstract string ActionDescription(long timerID);

		public TimerHandlerBase()
		{
		}
	}

	[ Serializable ]
	[ System.Xml.Serialization.XmlRoot("TimerHandler")]
	public class TimerHandlerInfo
	{
		[ System.Xml.Serialization.XmlElement("Name")]
		public string handlerName;
		[ System.Xml.Serialization.XmlElement("Assembly")]
		public string assemblyName;
		[ System.Xml.Serialization.XmlElement("Class")]
		public string className;

		public TimerHandlerInfo()
		{}

		public TimerHandlerInfo( string handlerName, string assemblyName, string className)
		{
			this.handlerName = handlerName;
			// A name with no backslash is taken as relative to the folder holding the running
			// assembly; a name with a backslash is kept as given.
			int i = assemblyName.LastIndexOf('\\');
			if ( i < 0 ) {
				string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
				
				i = location.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
				this.assemblyName = location.Substring(0, i+1) + assemblyName;
			} else {
				this.assemblyName = assemblyName ;
			}
			this.className = className;
		}

		public string HandlerName 
		{
			get { return handlerName; }
		}
		public string AssemblyName 
		{
			get { return assemblyName; }
		}
		public string ClassName 
		{
			get { return className; }
		}
	}
	/// <summary>
	/// State of the Timer object, which is passed back to the ScheduleIntf object, which 
	///	publishes it over the Remoting channel. 
	/// </summary>
	[ Serializable ]
	public class TimerState
	{
		TimerInfo timerInfo;
		TimerStatus timerStatus;
		WorkStatus workStatus;
		double utilization;
		DateTime lastExecutionTime;

		public TimerState( TimerInfo timerInfo, TimerStatus timerStatus, WorkStatus workStatus, double utilization, DateTime lastExecutionTime )
		{
			this.timerStatus = timerStatus;
			this.workStatus = workStatus;
			this.utilization = utilization;
			this.lastExecutionTime = lastExecutionTime;
			this.timerInfo = timerInfo;
		}

		public TimerStatus TimerStatus {
			get { return timerStatus; }
		}
		public WorkStatus WorkStatus {
			get { return workStatus; }
		}
		public double Utilization {
			get { return utilization; }
		}
		public DateTime LastExecutionTime {
			get { return lastExecutionTime; }
		}
		public TimerInfo Info 
		{
			set { timerInfo = value; }
			get { return timerInfo; }
		}
	}

	/// <summary>
	///	This Component object will be listed in the Workflow Component dialog, showing
	/// which workflows the user wins to execute on behalf of a timer.
	/// </summary>
	public class WorkViewTimerHandler : TimerHandlerBase
	{
		private const int typeNotification		= 1;
		private const int typeFilterCount       = 2;
		private const int typeForEachFilterHit  = 3;

		public WorkViewTimerHandler()
		{ }

		public string GetTimerReadyItemList(ISession session)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(1024);
			var nProvider = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.INotificationProvider>();
			ICoreObjectList<Meldanix.WorkView.ISystemNotification> notifications = nProvider.GetNotifications(session.DataSourceName);
			sb.Append("<Objects>\n");
			for (int i = 0; i < notifications.Count; i++)
			{
				Meldanix.WorkView.ISystemNotification notification = notifications[i];
				sb.AppendFormat ("    <Object><ID>{1}</ID><Name>{0}</Name><Type>1</Type></Object>\n", notification.Name, notification.ID);
			}
			sb.Append("</Objects>\n");
			Log("Notification list returned: " + sb.ToString());
			return sb.ToString();
		}

		private void Log(string message)
		{
			Trace.WriteLine(message);
			Console.WriteLine(message);
		}
	
		public override string ActionDescription(long actionID)
		{
			return "";
		}

		/// <summary>
		///  The main event. 
		/// </summary>
		/// <param name="ctx"></param>
		public override void DoWork(TimerExecutionContext ctx)
		{
			TimerInfo info = ctx.TimerInfo;

		   	// Get list of actions for timer ready event
			var timerActionProvider = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.ITimerActionProvider>();
			var miscActionList = timerActionProvider.GetTimerActionListByTimerNum(ctx.DataSource, (int) info.ID);
		 	foreach ( var ta in miscActionList ) 
		 	{
				// Notifications always fire. Other types fire when the criteria result is at least
				// the action ID. Types that are not handled give 0.
				if ((ta.ActionType == typeNotification) || (TestActionCriteria(ctx, ta) >= ta.ActionID))
				{
					PerformAction(ctx, ta);
				}
		   	}
		}

		private long TestActionCriteria(TimerExecutionContext ctx, Meldanix.WorkView.ITimerAction timerAction)
		{
			var actionType = timerAction.ActionType;
			switch (actionType)
			{
				case typeNotification:
					return typeNotification;
				case typeFilterCount:
					return ExecuteFilterForCount(ctx, timerAction.ActionID);
			}
			return 0;
		}

		private void PerformAction(TimerExecutionContext ctx, Meldanix.WorkView.ITimerAction timerAction) 
		{
			Meldanix.WorkView.ISystemNotification notification = null;

			ISession session = ctx.Connect();
			if ( session == null) 
			{
				var msg = "Session is null. TimerExecutionContext connect failed.";
				throw new SessionNotConnectedException(msg);
			}
			
			var nProvider = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.INotificationProvider>();
			// The action ID is used as the notification ID, so both must refer to the same record.
			notification = nProvider.GetNotifications(session.DataSourceName).Find(Convert.ToInt64(timerAction.ActionID));
			notification.Execute(session, null);
			ctx.Disconnect(session as Session);
			Log("Notification " + timerAction.ActionID.ToString() + " fired.");
		}

		private int ExecuteFilterForCount(TimerExecutionContext ctx, long filterID)
		{
			Meldanix.WorkView.IFilterQuery filterQuery = null; 
			Meldanix.ISession session = null;
			session = ctx.Connect();
			var filterProvider = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>();
			Meldanix.WorkView.IFilter filter = filterProvider.FromID(session, filterID, false);

			var filterQueryService = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>();
			filterQuery = filterQueryService.CreateFilterQuery(new Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps(session, filter));
			int numCount = Convert.ToInt32(filterQuery.ExecuteForCount());
			ctx.Disconnect(session as Session);
			Log("  - filter returned " + numCount.ToString() + " objects.");
			return numCount;
		}
	}

	/// <summary>
	///  An interface that timer can use to report their status back to 
	///  the instance of the server that loaded them.  
	///  
	///  Exists to support expansion to GlobalTimer which has multiple
	///  timers spanning multiple hlCORE servers, and with multiple clients.
	/// </summary>
	public interface StatusCallbackIntf
	{
		void OnRegistration(RegistrationInfo info);
	}
}
