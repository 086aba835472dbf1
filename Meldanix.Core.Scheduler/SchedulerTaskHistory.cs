/*
 * Represents one execution-history entry for a scheduler job, backed by a schedulertaskhistory row
 * whose fields the properties read and write directly. An entry is either wrapped around a loaded
 * row or built from a SchedulerJob, which copies the job, task, schedule, pool, service and status
 * values into a fresh row. CreateDatabaseRecord and UpdateDatabaseRecord persist it through a new
 * SchedulerDataAccess on each call.
 */
using System;

namespace Meldanix.Core.Scheduler
{
  internal class SchedulerTaskHistory : IEquatable<SchedulerTaskHistory>
  {
    /// <summary>
    /// Starts as an empty row so the job-based constructor can fill it through the property
    /// setters; the loading constructor replaces it with the given row.
    /// </summary>
    private global::FenteLor.schedulertaskhistory dataObject = new global::FenteLor.schedulertaskhistory();

    private readonly object _lock = new object();

    public string DataSourceName { get; set; }

    public global::FenteLor.schedulertaskhistory DataObject { get { return this.dataObject; } }

    public long ID { get { return this.dataObject.sthistentrynum; } }

    public long JobID { get { return this.dataObject.schedjobnum; } private set { this.dataObject.schedjobnum = value; } }

    public Common.Core.Scheduler.Enumerations.JobStatus JobStatus { get { return (Common.Core.Scheduler.Enumerations.JobStatus)this.dataObject.jobstatus; } internal set { this.dataObject.jobstatus = (long)value; } }

    public long SchedulerTaskID { get { return this.dataObject.schedtasknum; } private set { this.dataObject.schedtasknum = value; } }

    public long ScheduleID { get { return this.dataObject.schedulenum; } private set { this.dataObject.schedulenum = value; } }

    public long SchedulerServiceID { get { return this.dataObject.schedservicenum; } private set { this.dataObject.schedservicenum = value; } }

    public long WorkerPoolID { get { return this.dataObject.workerpoolnum; } private set { this.dataObject.workerpoolnum = value; } }

    public long UserID { get { return this.dataObject.usernum; } private set { this.dataObject.usernum = value; } }

    public DateTime ExecutionStart { get { return this.dataObject.schedexecutionstart; } set { this.dataObject.schedexecutionstart = value; } }

    public DateTime ExecutionEnd { get { return this.dataObject.schedexecutionend; } set { this.dataObject.schedexecutionend = value; } }

    public long ItemsProcessedCount { get { return this.dataObject.processedcount; } internal set { this.dataObject.processedcount = value; } }

    public SchedulerTaskHistory(string datasourcename, global::FenteLor.schedulertaskhistory dataobject)
    {
      Meldanix.Types.Guard.StringIsNotNullOrEmpty(datasourcename, "datasourcename");
      Meldanix.Types.Guard.VerifyArgumentNotNull(dataobject, "dataobject");
      this.DataSourceName = datasourcename;
      this.dataObject = dataobject;
    }

    /// <summary>
    /// ID and UserID are not copied from the job, so they keep whatever values the new row starts
    /// with.
    /// </summary>
    public SchedulerTaskHistory(SchedulerJob job)
    {
      Meldanix.Types.Guard.VerifyArgumentNotNull(job, "job");
      this.DataSourceName = job.DataSourceName;
      this.JobID = job.ID;
      this.SchedulerTaskID = job.SchedulerTaskID;
      this.ScheduleID = job.ScheduleID;
      this.WorkerPoolID = job.WorkerPoolID;
      this.SchedulerServiceID = job.ExecutionServiceID;
      this.JobStatus = job.JobStatus;
    }

    /// <summary>
    /// Writes only when the row reports IsDirty. Otherwise it returns false without touching the
    /// database, so false also means there was nothing to save.
    /// </summary>
    public bool CreateDatabaseRecord()
    {
      var result = false;
      if (dataObject.IsDirty)
      {
        var schedulerDataAccess = new Data.SchedulerDataAccess(new Meldanix.Data.DatabaseContext(this.DataSourceName));
        result = schedulerDataAccess.CreateSchedulerTaskHistoryEntry(this);
      }

      return result;
    }

    /// <summary>
    /// Uses the same IsDirty check as CreateDatabaseRecord but calls the update method.
    /// </summary>
    public bool UpdateDatabaseRecord()
    {
      var result = false;
      if (dataObject.IsDirty)
      {
        var schedulerDataAccess = new Data.SchedulerDataAccess(new Meldanix.Data.DatabaseContext(this.DataSourceName));
        result = schedulerDataAccess.UpdateSchedulerTaskHistoryEntry(this);
      }

      return result;
    }

    /// <summary>
    /// Compares by history entry ID only.
    /// </summary>
    public bool Equals(SchedulerTaskHistory other)
    {
      return this.ID.Equals(other.ID);
    }

    public override string ToString()
    {
      return string.Format("{0} {1}", SchedulerTaskID, ScheduleID);
    }
  }
}
