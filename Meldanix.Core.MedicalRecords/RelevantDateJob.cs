using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Medical Records RelevantDateJob container
    /// </summary>
    public class RelevantDateJob : CoreDataObjectContainerDataSourceBased<mrrelevantdatejob>
    {
        /// <summary>
        /// Constructor (do not use).
        /// </summary>
        [Obsolete("Do not use", true)]
        public RelevantDateJob() : base() { }
        /// <summary>
        /// Constructor (do not use).
        /// </summary>
        /// <param name="dataSourceName">Identifies the destn data source name</param>
        public RelevantDateJob(string dataSourceName)
            : base()
        {
            // Every constructor must set the datasource, because Save, Delete and the step lookups
            // use it to reach the database.
            this.DataSourceName = dataSourceName;
        }
        /// <summary>
        /// Constructor (do not use).
        /// </summary>
        /// <param name="dataSourceName">Identifies the destn data source name</param>
        /// <param name="dataObject"></param>
        public RelevantDateJob(string dataSourceName, mrrelevantdatejob dataObject)
            : base(dataObject)
        {
            this.DataSourceName = dataSourceName;
        }
        /// <summary>
        /// Builds a new job with ID 0, no items processed yet, and empty start and end times; the
        /// values are meant to be filled in as the job runs.
        /// </summary>
        public RelevantDateJob(
            string dataSourceName, 
            long taskID, 
            long docTypeID, 
            RelevantDateJobStatus status)
            : this(dataSourceName,
            0,                      // ID
            taskID, 
            docTypeID, 
            status, 
            0,                      // Last Item ID Updated
            0,                      // Processed Count
            BelviZaEmptyTime.Value,  // Start time
            BelviZaEmptyTime.Value,  // End time
            0,                      // Elapsed time
            0)                      // Flags
            
        {
        }

        /// <summary>
        /// Takes every column, so a job read from storage can be rebuilt as it was.
        /// </summary>
        public RelevantDateJob(string dataSourceName,
          long id,
          long taskID,
          long docTypeID,
          RelevantDateJobStatus status,
          long lastIDUpdated,
          long processedCount,
          DateTime startTime,
          DateTime endTime,
          long elapsedTime,
          long flags
          )
            : this(dataSourceName)
        {
            this.ID = id;
            this.TaskID = taskID;
            this.DocumentTypeID = docTypeID;
            this.Status = status;
            this.LastItemIDUpdated = lastIDUpdated;
            this.ProcessedCount = processedCount;
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.ElapsedTime = elapsedTime;
            this.Flags = flags;
        }

        /// <summary>
        /// Gets and sets the ID for this job.
        /// </summary>
        public long ID
        {
            get
            {
                return this.dataObject.reldatejobnum;
            }
            internal set
            {
                this.dataObject.reldatejobnum = value;
            }
        }

        /// <summary>
        /// Gets and sets the parent task ID for this job.
        /// </summary>
        public long TaskID
        {
            get
            {
                return this.dataObject.schedtasknum;
            }
            internal set
            {
                this.dataObject.schedtasknum = value;
            }
        }

        /// <summary>
        /// Gets and sets the document type ID that this jobs applies to.
        /// </summary>
        public long DocumentTypeID
        {
            get
            {
                return this.dataObject.itemtypenum;
            }
            internal set
            {
                this.dataObject.itemtypenum = value;
            }
        }

        /// <summary>
        /// Gets and sets the status of this job.
        /// </summary>
        public RelevantDateJobStatus Status
        {
            get
            {
                // A stored status that has no matching enum member is cast through unchanged
                // instead of being rejected.
                return (RelevantDateJobStatus)this.dataObject.status;
            }
            internal set
            {
                this.dataObject.status = (long)value;
            }
        }

        /// <summary>
        /// Gets and sets the ID of the last item that was updated as part of this job.
        /// </summary>
        public long LastItemIDUpdated
        {
            get
            {
                // Stores the ID of the last document handled, which can serve as the point from
                // which a job carries on.
                return this.dataObject.lastitemupdated;
            }
            internal set
            {
                this.dataObject.lastitemupdated = value;
            }
        }

        /// <summary>
        /// Gets and sets the number of items that have been processed as part of this job.
        /// </summary>
        public long ProcessedCount
        {
            get
            {
                return this.dataObject.processedcount;
            }
            internal set
            {
                this.dataObject.processedcount = value;
            }
        }

        /// <summary>
        /// Gets and sets the start time of this job.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return this.dataObject.starttime;
            }
            internal set
            {
                this.dataObject.starttime = value;
            }
        }

        /// <summary>
        /// Gets and sets the end time of this job.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return this.dataObject.endtime;
            }
            internal set
            {
                this.dataObject.endtime = value;
            }
        }

        /// <summary>
        /// Gets and sets the amount of time it took for this job to complete.
        /// </summary>
        public long ElapsedTime
        {
            get
            {
                return this.dataObject.elapsedtime;
            }
            internal set
            {
                this.dataObject.elapsedtime = value;
            }
        }

        /// <summary>
        /// Gets and sets the flags for this job.
        /// </summary>
        public long Flags
        {
            get
            {
                return this.dataObject.flags;
            }
            internal set
            {
                this.dataObject.flags = value;
            }
        }

        /// <summary>
        /// Saves this RelevantDateJob to the database.
        /// </summary>
        public void Save()
        {
            RelevantDateJobDataAccess relevantDateJobDA = new RelevantDateJobDataAccess(DataSourceName);
            relevantDateJobDA.Save(this);
        }

        /// <summary>
        /// Deletes this RelevantDateJob from the database - this will also remove any associated steps.
        /// </summary>
        /// <returns>true if successful</returns>
        public bool Delete()
        {
            RelevantDateJobDataAccess relevantDateJobDA = new RelevantDateJobDataAccess(DataSourceName);
            return relevantDateJobDA.Delete(this);
        }

        /// <summary>
        /// Steps are looked up by this job's ID, so a job with ID 0 that has not been saved returns
        /// no real steps.
        /// </summary>
        public RelevantDateJobStepList GetJobSteps()
        {
            RelevantDateJobStepDataAccess relevantDateJobStepDA = new RelevantDateJobStepDataAccess(DataSourceName);
            return relevantDateJobStepDA.GetRelevantDateJobStepList(this.ID);
        }

        /// <summary>
        /// Deletes all RelevantDateJobs for a specific task. This will also remove any associated steps.
        /// </summary>
        /// <param name="dataSourceName">Identifies the destn data source name</param>
        /// <param name="taskID">The specific task to remove jobs for.</param>
        /// <returns>true if successful</returns>
        internal static bool DeleteScheduledJobs(string dataSourceName, long taskID)
        {

            RelevantDateJobDataAccess relevantDateJobDA = new RelevantDateJobDataAccess(dataSourceName);
            return relevantDateJobDA.DeleteScheduledJobs(taskID);
        }

        /// <summary>
        /// Gets all of the RelevantDateJobs for a specific task.
        /// </summary>
        /// <param name="dataSourceName">Identifies the destn data source name</param>
        /// <param name="taskID">The task to retrieve jobs for.</param>
        /// <returns>A list of RelevantDateJob.</returns>
        internal static RelevantDateJobList GetRelevantDateJobList(string dataSourceName, long taskID)
        {
            RelevantDateJobDataAccess relevantDateJobDA = new RelevantDateJobDataAccess(dataSourceName);
            return relevantDateJobDA.GetRelevantDateJobList(taskID);
        }

        /// <summary>
        /// Gets the next RelevantDateJob for a specific task, based on when the job was started.
        /// </summary>
        /// <param name="dataSourceName">Identifies the destn data source name</param>
        /// <param name="taskID">The task to retrieve jobs for.</param>
        /// <returns>The next RelevantDateJob.</returns>
        internal static RelevantDateJob GetNextRelevantDateJob(string dataSourceName, long taskID)
        {
            RelevantDateJobDataAccess relevantDateJobDA = new RelevantDateJobDataAccess(dataSourceName);
            return relevantDateJobDA.GetNextRelevantDateJob(taskID);
        }

        /// <summary>
        /// Narrows the task's jobs to those for one document type.
        /// </summary>
        internal static RelevantDateJobList GetRelevantDateJobListForDocumentType(string dataSourceName, long taskID, long docTypeID)
        {
            RelevantDateJobDataAccess relevantDateJobDA = new RelevantDateJobDataAccess(dataSourceName);
            return relevantDateJobDA.GetRelevantDateJobListForDocumentType(taskID, docTypeID);
        }

        /// <summary>
        /// Passes the job ID and document type to the data layer, which sets the status of the
        /// matching jobs to complete.
        /// </summary>
        internal static void MarkAllJobsAsComplete(string dataSourceName, long jobID, long documentTypeID)
        {
            RelevantDateJobDataAccess relevantDateJobDA = new RelevantDateJobDataAccess(dataSourceName);
            relevantDateJobDA.MarkAllJobsAsComplete(jobID, documentTypeID);
        }

        /// <summary>
        /// The minimum and maximum document IDs give the ID range a job has to cover for a document
        /// type.
        /// </summary>
        internal static long GetMaxDocumentIDForDocumentType(string dataSourceName, long documentTypeID)
        {
            RelevantDateJobDataAccess relevantDateJobDA = new RelevantDateJobDataAccess(dataSourceName);
            return relevantDateJobDA.GetMaxDocumentIDForDocumentType(documentTypeID);
        }

        internal static long GetMinDocumentIDForDocumentType(string dataSourceName, long documentTypeID)
        {
            RelevantDateJobDataAccess relevantDateJobDA = new RelevantDateJobDataAccess(dataSourceName);
            return relevantDateJobDA.GetMinDocumentIDForDocumentType(documentTypeID);
        }
    }
}
