using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords
{

    /// <summary>
    /// This class represents the MR Deficiency Exception log and contains all the available data about a chart deficiency exception log
    /// </summary>
    public class DeficiencyExceptionLog : CoreDataObjectContainerSessionBased<deficiencyexcept>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DeficiencyExceptionLog() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deficiency"></param>
        /// <param name="reason"></param>
        public DeficiencyExceptionLog(ChartDeficiency deficiency, string reason)
        {
            // Copies the chart, document type, assigned physician and procedure date from the
            // deficiency, so a log entry stays tied to that deficiency.
            this.ChartID = deficiency.ChartID;
            this.DocumentTypeID = deficiency.DocumentTypeID;
            this.PhysicianUserID = deficiency.PhysicianAssignedID;
            this.ProcedureDate = deficiency.ProcedureDate;
            this.Reason = reason;
        }

        /// <summary>
        /// The Chart ID
        /// </summary>
        public long ChartID
        {
            get { return this.dataObject.chtnum; }
            set { this.dataObject.chtnum = value; }
        }

        /// <summary>
        /// The itemtype ID
        /// </summary>
        public long DocumentTypeID
        {
            get { return this.dataObject.itemtypenum; }
            set { this.dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// The Physician's User ID
        /// </summary>
        public long PhysicianUserID
        {
            get { return this.dataObject.physusernum; }
            set { this.dataObject.physusernum = value; }
        }

        /// <summary>
        /// The Procedure Date
        /// </summary>
        public DateTime ProcedureDate
        {
            get { return this.dataObject.proceduredate; }
            set { this.dataObject.proceduredate = value; }
        }

        /// <summary>
        /// The Reason
        /// </summary>
        public string Reason
        {
            get { return this.dataObject.reasontext; }
            set { this.dataObject.reasontext = value; }
        }

        /// <summary>
        /// Deletes the specified dictation deficiency from the system
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="dictation">The dictation to be deleted</param>
        public static void Delete(Session session, ChartDeficiency dictation)
        {
            // Deletes by the given chart deficiency rather than a loaded log object; the data
            // access layer decides which rows match.
            DeficiencyExceptionLogDataAccess dataAccessObject = new DeficiencyExceptionLogDataAccess(session);
            dataAccessObject.Delete(dictation);
        }

        /// <summary>
        /// Deletes this exception dictation deficiency from the system
        /// </summary>
        public void Delete()
        {
            DeficiencyExceptionLogDataAccess dataAccessObject = new DeficiencyExceptionLogDataAccess(this.Session);
            dataAccessObject.Delete(this);
        }

        /// <summary>
        /// Inserts a new deficiency exception log to the system
        /// </summary>
        /// <param name="session">The session</param> 
        public static void Insert(Session session, ChartDeficiency deficiency, string reason)
        {
            // Builds the log entry from the deficiency and reason in one step, then inserts it.
            DeficiencyExceptionLog dictation = new DeficiencyExceptionLog(deficiency, reason);
            DeficiencyExceptionLogDataAccess dataAccessObject = new DeficiencyExceptionLogDataAccess(session);
            dataAccessObject.Insert(dictation);
        }

        /// <summary>
        /// Inserts this deficiency exception log to the data source
        /// </summary>
        public void Insert()
        {
            DeficiencyExceptionLogDataAccess dataAccessObject = new DeficiencyExceptionLogDataAccess(this.Session);
            dataAccessObject.Insert(this);
        }

        /// <summary>
        /// Saves this deficiency exception log to the data source
        /// </summary>
        public void Save()
        {
            DeficiencyExceptionLogDataAccess dataAccessObject = new DeficiencyExceptionLogDataAccess(this.Session);
            dataAccessObject.Save(this);
        }

        /// <summary>
        /// Updates this deficiency exception log in the data source
        /// </summary>
        public void Update()
        {
            DeficiencyExceptionLogDataAccess dataAccessObject = new DeficiencyExceptionLogDataAccess(this.Session);
            dataAccessObject.Update(this);
        }
    }
}
