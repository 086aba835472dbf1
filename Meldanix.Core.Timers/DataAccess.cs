/*
 * Reads and updates timer rows and timer windows for one data source through the data layer's
 * operation builder. Update methods set fields on the passed row object, then write back only the
 * listed columns of the row matched by its number. All of them except UnregisterWorkstation report
 * success as exactly one affected row. Workstation assignment uses a conditional update, so a
 * claim succeeds only while the stored row is still unassigned.
 */
using Schema = FenteLor;
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Timers
{
	
	internal class DataAccess : DataAccessBase
	{
		public DataAccess(string dataSourceName) : base(dataSourceName)
		{
		}

		public DataObjectList<Schema.timerinfo> GetTimers()
		{
			return this.NewDataOperation().SelectList<DataObjectList<Schema.timerinfo>>();
		}

		public TimerWindowList GetTimerWindows()
		{
            return this.GetTimerWindows((WhereClause)null);
		}

		public TimerWindowList GetTimerWindows(WhereClause where)
		{
			return this.NewDataOperation().SelectList<TimerWindowList>(where);
		}

		/// <summary>
		/// The empty where clause selects every row, and the results are ordered by processorName,
		/// then timerinfoname.
		/// </summary>
		public DataObjectList<Schema.timerinfo> GetHandlerSortedTimers()
		{
			WhereClause whereClause = new WhereClause();
			OrderClause orderByClause = new OrderClause();
            orderByClause.Add("processorName", OrderType.Ascending);
            orderByClause.Add("timerinfoname", OrderType.Ascending);
            return this.NewDataOperation().SelectList<DataObjectList<Schema.timerinfo>>(whereClause, orderByClause);
		}

		/// <summary>
		/// Matches the rows whose timerflags column equals the given value exactly.
		/// </summary>
		public DataObjectList<Schema.timerinfo> GetModifiedTimers(string columnValue)
		{
			WhereClause whereClause = new WhereClause();
            whereClause.Add("timerflags", (object)columnValue);
            return this.NewDataOperation().SelectList<DataObjectList<Schema.timerinfo>>(whereClause);
		}

		/// <summary>
		/// Claims the timer only if the stored assignedwks is still 0, and returns true when
		/// exactly one row changed. The in-memory row holds workstationId even when the claim
		/// fails.
		/// </summary>
		public bool RegisterWorkstation(Schema.timerinfo info,long workstationId)
		{
			long num=0L;
            info.assignedwks=workstationId;
            WhereClause whereClause = new WhereClause();
            whereClause.Add((string)(DatabaseColumn)Schema.timerinfo.Columns.TIMERINFONUM,(object)info.timerinfonum);
            whereClause.Add((string)(DatabaseColumn)Schema.timerinfo.Columns.ASSIGNEDWKS,(object)0,Operator.EqualTo,Connector.And);
            num = this.NewDataOperation().Update<Schema.timerinfo>(info, whereClause, new string[1] { (string)(DatabaseColumn)Schema.timerinfo.Columns.ASSIGNEDWKS });
			return num==1L;
		}

		public void UnregisterWorkstation(Schema.timerinfo info,long workstationId)
		{
			long num=0L;
            // The where clause takes the current assignedwks before it is set to zero, so the row
            // is released only if it is still assigned to the workstation held in info. The update
            // count is not returned.
            WhereClause whereClause = new WhereClause();
            whereClause.Add((string)(DatabaseColumn)Schema.timerinfo.Columns.TIMERINFONUM, (object)info.timerinfonum);
            whereClause.Add((string)(DatabaseColumn)Schema.timerinfo.Columns.ASSIGNEDWKS, (object)info.assignedwks);
            info.assignedwks=0L;
            num = this.NewDataOperation().Update<Schema.timerinfo>(info, whereClause, new string[1] { (string)(DatabaseColumn)Schema.timerinfo.Columns.ASSIGNEDWKS });
		}

		public bool RecordExecution(Schema.timerinfo info,DateTime execTime,int execTicks)
		{
			long num=0L;
			// Statistics change in memory first: the count goes up by one, the last run becomes
			// the current local time, and execTicks is added to the total. It replaces the maximum
			// when larger, so a max of 50 and execTicks of 80 gives a max of 80.
			info.executioncount=info.executioncount+1;
			info.lastrun=DateTime.Now;
			info.totalruntime=info.totalruntime+execTicks;
			info.lastruntime=execTicks;
            if (execTicks > info.maxruntime)
            {
                info.maxruntime = execTicks;
            }
            WhereClause whereClause = new WhereClause();
            whereClause.Add((string)(DatabaseColumn)Schema.timerinfo.Columns.TIMERINFONUM,(object)info.timerinfonum);
            // Only these five columns are written, so other fields changed on the object are not
            // saved here.
            num = this.NewDataOperation().Update<Schema.timerinfo>(info, whereClause, new string[5]
			{
                (string)(DatabaseColumn)Schema.timerinfo.Columns.EXECUTIONCOUNT,
                (string)(DatabaseColumn)Schema.timerinfo.Columns.LASTRUN,
                (string)(DatabaseColumn)Schema.timerinfo.Columns.LASTRUNTIME,
                (string)(DatabaseColumn)Schema.timerinfo.Columns.MAXRUNTIME,
                (string)(DatabaseColumn)Schema.timerinfo.Columns.TOTALRUNTIME
			});
			return num==1L;
		}

		public bool ResetStatistics(Schema.timerinfo info)
		{
			long num=0L;
			// Zeroes the counters and stamps lastreset with the current local time before writing
			// those five columns.
			info.executioncount=0;
			info.totalruntime=0;
			info.lastruntime=0;
			info.maxruntime=0;
			info.lastreset=DateTime.Now;
			WhereClause whereClause=new WhereClause();
            whereClause.Add((string)(DatabaseColumn)Schema.timerinfo.Columns.TIMERINFONUM,(object)info.timerinfonum);
            num = this.NewDataOperation().Update<Schema.timerinfo>(info, whereClause, new string[5]
			{
                (string)(DatabaseColumn)Schema.timerinfo.Columns.EXECUTIONCOUNT,
                (string)(DatabaseColumn)Schema.timerinfo.Columns.LASTRUNTIME,
                (string)(DatabaseColumn)Schema.timerinfo.Columns.MAXRUNTIME,
                (string)(DatabaseColumn)Schema.timerinfo.Columns.TOTALRUNTIME,
                (string)(DatabaseColumn)Schema.timerinfo.Columns.LASTRESET
			});
			return num==1L;
		}

		private bool SetTimerEnabledFlag(Schema.timerinfo info,bool bEnabled)
		{
			long num=0L;
			// Enabling ANDs the low 32 bits with 0x8FFFFFFE. This clears bit 0 along with bits 28
			// to 30 and drops any bits above 31, so 0x70000001 becomes 0. Disabling sets bit 0 and
			// keeps the other bits.
			if (bEnabled)
				info.timerflags=(long)((uint)info.timerflags & 0x8FFFFFFEu);
			else
				info.timerflags=info.timerflags | 0x1L;
			WhereClause whereClause=new WhereClause();
            whereClause.Add((string)(DatabaseColumn)Schema.timerinfo.Columns.TIMERINFONUM, (object)info.timerinfonum);
            num = this.NewDataOperation().Update<Schema.timerinfo>(info, whereClause, new string[] { (string)(DatabaseColumn)Schema.timerinfo.Columns.TIMERFLAGS });
			return num==1L;
		}

		/// <summary>
		/// Unlike RegisterWorkstation, this overwrites assignedwks whatever the stored value is.
		/// </summary>
		public bool UpdateAssignedWorkStationId(Schema.timerinfo Info, int Id)
		{
			long num = 0L;
			Info.assignedwks = Id;
            WhereClause whereClause = new WhereClause();
            whereClause.Add((string)(DatabaseColumn)Schema.timerinfo.Columns.TIMERINFONUM, (object)Info.timerinfonum);
            num = this.NewDataOperation().Update<Schema.timerinfo>(Info, whereClause, new string[] { (string)(DatabaseColumn)Schema.timerinfo.Columns.ASSIGNEDWKS });
			return num==1L;
		}

		/// <summary>
		/// Writes the row's current timerflags as the caller already set them.
		/// </summary>
		public bool UpdateTimerFlag(Schema.timerinfo Info)
		{
			long num = 0L;
			WhereClause whereClause = new WhereClause();
            whereClause.Add((string)(DatabaseColumn)Schema.timerinfo.Columns.TIMERINFONUM, (object)Info.timerinfonum);
            num = this.NewDataOperation().Update<Schema.timerinfo>(Info, whereClause, new string[] { (string)(DatabaseColumn)Schema.timerinfo.Columns.TIMERFLAGS });
			return num==1L;
		}

		private bool EnableTimer(Schema.timerinfo info)
		{
			return this.SetTimerEnabledFlag(info,true);
		}

		private bool DisableTimer(Schema.timerinfo info)
		{
			return this.SetTimerEnabledFlag(info,false);
		}
	}
}
