using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix;

namespace Meldanix.Core
{
    /// <summary>
    /// Container class that represents an ACScheduledProcessData as a CLR object.
    /// </summary>
    public sealed class ACScheduleProcessData : CoreDataObjectContainerDataSourceBased<aischeduledprocess>
    {
        #region Public Methods

        #endregion
        #region Private Methods

        /// <summary>
        /// Loads every scheduled process row for the data source in one call.
        /// </summary>
        private static ACScheduleProcessDataList loadDataSource(string datasourceName)
        {
            DataCaptureDataAccess dao = new DataCaptureDataAccess(datasourceName);
            return dao.GetAllScheduleProcessData();
        }
        #endregion

        /// <summary>
        /// Process ID
        /// </summary>
        public long ProcessId
        {
            get { return dataObject.aiprocessnum; }
            set { dataObject.aiprocessnum = value; }
        }

        /// <summary>
        /// Process Name
        /// </summary>
        public string ProcessName
        {
            get { return dataObject.aiprocessname; }
            set { dataObject.aiprocessname = value; }
        }

        /// <summary>
        /// Process type
        /// </summary>
        public long ProcessType
        {
            get { return dataObject.aiprocesstype; }
            set { dataObject.aiprocesstype = value; }
        }

        /// <summary>
        /// Schedule Template ID
        /// </summary>
        public long ScheduleTemplateId
        {
            get { return dataObject.schedtemplatenum; }
            set { dataObject.schedtemplatenum = value; }
        }

        /// <summary>
        /// Last Process Data Time
        /// </summary>
        public DateTime LastProcessDataTime
        {
            // This value is read and written as a DateTime, while ProcessSetupDate below is kept
            // as a long.
            get { return dataObject.lastaiprocdatetime; }
            set { dataObject.lastaiprocdatetime = value; }
        }

        /// <summary>
        /// Process Setup date
        /// </summary>
        public long ProcessSetupDate
        {
            get { return dataObject.aiprocessupdate; }
            set { dataObject.aiprocessupdate = value; }
        }

        /// <summary>
        /// VBScript ID
        /// </summary>
        public long VBScriptId
        {
            get { return dataObject.vbscriptnum; }
            set { dataObject.vbscriptnum = value; }
        }

        /// <summary>
        /// Flag
        /// </summary>
        public long Flag
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Weekday process is run.
        /// </summary>
        public long Weekday
        {
            get { return dataObject.weekday; }
            set { dataObject.weekday = value; }
        }

        #region Constructors

        /// <summary>
        /// URSAC Default Constructor
        /// </summary>
        public ACScheduleProcessData()
        {
        }
        #endregion
        /// <summary>
        /// No public method in this class uses this loader; it is only reachable through this
        /// static field.
        /// </summary>
        private static DatasourceLoader<ACScheduleProcessDataList> _datasourceLoader = new DatasourceLoader<ACScheduleProcessDataList>(loadDataSource);
    }

    /// <summary>
    /// Represents a list of ACScheduleProcessData
    /// </summary>
    public sealed class ACScheduleProcessDataList : DataObjectList<ACScheduleProcessData>
    {
    }
}
