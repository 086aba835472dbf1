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
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Medical Records RelevantDateJobStep container
    /// </summary>
    public class RelevantDateJobStep : CoreDataObjectContainerDataSourceBased<mrrelevantdatejobstep>
    {
        /// <summary>
        /// Constructor (do not use).
        /// </summary>
        [Obsolete("Do not use", true)]
        public RelevantDateJobStep() : base() { }

        /// <summary>
        /// Constructor (do not use).
        /// </summary>
        /// <param name="dataSourceName">Identifies the destn data source name</param>
        public RelevantDateJobStep(string dataSourceName)
            : base()
        {
            this.DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Constructor (do not use).
        /// </summary>
        /// <param name="dataSourceName">Identifies the destn data source name</param>
        /// <param name="dataObject"></param>
        public RelevantDateJobStep(string dataSourceName, mrrelevantdatejobstep dataObject)
            : base(dataObject)
        {
            this.DataSourceName = dataSourceName;
        }

        /// <summary>
        /// A new step starts with ID 0 and pending status, to be picked up by the next-step
        /// lookups.
        /// </summary>
        public RelevantDateJobStep(
            string dataSourceName, 
            long relevantDateJobID, 
            RelevantDateJobStepType jobType, 
            long keyTypeID)
            : this(dataSourceName,
            0,                          // ID, 
            relevantDateJobID,          // JobId,
            jobType,                    // Job Type
            keyTypeID,                  // Key Type ID
            RelevantDateJobStatus.Code1_Pending,
            0)                          // Flags
        {
        }

        /// <summary>
        /// Takes every column, so a step read from storage can be rebuilt as it was.
        /// </summary>
        public RelevantDateJobStep(string dataSourceName,
            long id,
            long relevantDateJobID,
            RelevantDateJobStepType stepType,
            long keyTypeID,
            RelevantDateJobStatus status,
            long flags)
            : this(dataSourceName)
        {
            this.ID = id;
            this.RelevantDateJobID = relevantDateJobID;
            this.StepType = stepType;
            this.KeywordTypeID = keyTypeID;
            this.Status = status;
            this.Flags = flags;
        }

        #region Properties

        /// <summary>
        /// Gets and sets the ID for this job step.
        /// </summary>
        public long ID
        {
            // Unlike job properties, step setters are public, so any caller can change a step
            // before it is saved.
            get
            {
                return this.dataObject.reldatejobstepnum;
            }
            set
            {
                this.dataObject.reldatejobstepnum = value;
            }
        }

        /// <summary>
        /// Gets and sets the parent RelevantDateJob ID for this job step.
        /// </summary>
        public long RelevantDateJobID
        {
            get
            {
                return this.dataObject.reldatejobnum;
            }
            set
            {
                this.dataObject.reldatejobnum = value;
            }
        }

        /// <summary>
        /// Gets and sets the type of job this step applies to.
        /// </summary>
        public RelevantDateJobStepType StepType
        {
            get
            {
                return (RelevantDateJobStepType)this.dataObject.steptype;
            }
            set
            {
                this.dataObject.steptype = (long)value;
            }
        }

        /// <summary>
        /// Gets and sets the keyword type ID tht this job step applies to.
        /// </summary>
        public long KeywordTypeID
        {
            get
            {
                return this.dataObject.keytypenum;
            }
            set
            {
                this.dataObject.keytypenum = value;
            }
        }

        /// <summary>
        /// Gets and sets the status of this job step.
        /// </summary>
        public RelevantDateJobStatus Status
        {
            get
            {
                // A stored status that has no matching enum member is cast through unchanged.
                return (RelevantDateJobStatus)this.dataObject.status;
            }
            set
            {
                this.dataObject.status = (long)value;
            }
        }

        /// <summary>
        /// Gets and sets the flags of this job step.
        /// </summary>
        public long Flags
        {
            get
            {
                return this.dataObject.flags;
            }
            set
            {
                this.dataObject.flags = value;
            }
        }
        #endregion

        /// <summary>
        /// Saves this RelevantDateJobStep to the database.
        /// </summary>
        public void Save()
        {
            RelevantDateJobStepDataAccess relevantDateJobStepDA = new RelevantDateJobStepDataAccess(DataSourceName);
            relevantDateJobStepDA.Save(this);
        }


        /// <summary>
        /// Deletes this RelevantDateJobStep from the database 
        /// </summary>
        /// <returns>true if successful</returns>
        public bool Delete()
        {
            RelevantDateJobStepDataAccess relevantDateJobStepDA = new RelevantDateJobStepDataAccess(DataSourceName);
            return relevantDateJobStepDA.Delete(this);
        }

        /// <summary>
        /// Deletes all RelevantDateJobSteps for a specific job. 
        /// </summary>
        /// <param name="dataSourceName">Identifies the destn data source name</param>
        /// <param name="jobID">The job to delete steps for.</param>
        /// <returns>true if successful</returns>
        internal static bool DeleteJobSteps(string dataSourceName, long jobID)
        {
            RelevantDateJobStepDataAccess relevantDateJobStepDA = new RelevantDateJobStepDataAccess(dataSourceName);
            return relevantDateJobStepDA.DeleteJobSteps(jobID);
        }

        /// <summary>
        /// Gets all of the RelevantDateJobSteps for a specific job.
        /// </summary>
        /// <param name="dataSourceName">Identifies the destn data source name</param>
        /// <param name="jobID">The job to retrieve job steps for.</param>
        /// <returns>A list of RelevantDateJobStepS.</returns>
        internal static RelevantDateJobStepList GetRelevantDateJobStepList(string dataSourceName, long jobID)
        {
            RelevantDateJobStepDataAccess relevantDateJobStepDA = new RelevantDateJobStepDataAccess(dataSourceName);
            return relevantDateJobStepDA.GetRelevantDateJobStepList(jobID);
        }

        /// <summary>
        /// Gets the next RelevantDateJobSteps for a specific job.
        /// </summary>
        /// <param name="dataSourceName">Identifies the destn data source name</param>
        /// <param name="jobID">The job to retrieve steps for.</param>
        /// <returns>The next RelevantDateJobSteps.</returns>
        internal static RelevantDateJobStepList GetNextRelevantDateJobSteps(string dataSourceName, long jobID)
        {
            RelevantDateJobStepDataAccess relevantDateJobStepDA = new RelevantDateJobStepDataAccess(dataSourceName);
            // Returns possibly several pending steps, while GetNextStep returns just one.
            return relevantDateJobStepDA.GetNextRelevantDateJobSteps(jobID);
        }

        /// <summary>
        /// Gets the next RelevantDateJobStep for a specific job.
        /// </summary>
        /// <param name="dataSourceName">Identifies the destn data source name</param>
        /// <param name="jobID">The job to retrieve the step for.</param>
        /// <returns>The next RelevantDateJobStep.</returns>
        internal static RelevantDateJobStep GetNextStep(string dataSourceName, long jobID)
        {
            RelevantDateJobStepDataAccess relevantDateJobStepDA = new RelevantDateJobStepDataAccess(dataSourceName);
            return relevantDateJobStepDA.GetNextStep(jobID);
        }

        /// <summary>
        /// Loads one step by its own ID instead of by job.
        /// </summary>
        internal static RelevantDateJobStep FromID(string dataSourceName, long jobStepID)
        {
            RelevantDateJobStepDataAccess relevantDateJobStepDA = new RelevantDateJobStepDataAccess(dataSourceName);
            return relevantDateJobStepDA.GetRelevantDateJobStep(jobStepID);
        }
    }
}
