using System;  
using System.Collections.Generic;  
using Meldanix.Common;  
using FenteLor;  
using Guard = Meldanix.Common.Guard;
  
namespace Meldanix.Core.ReportCapture.Handlers  
{  
    /// <summary>  
    /// This class is a wrapper on top of the database ReportCaptureProcess DBO.  
    /// It is used to make interacting with Report Capture processes less tedious.  
    /// </summary>  
    class ReportCaptureProcess  
    {  
        /// <summary>  
        /// The DBO.  
        /// </summary>  
        private readonly repcapprocess _repCapProcess;  
  
        /// <summary>  
        /// Initializes a new instance of the <see cref="ReportCaptureProcess"/> class.  
        /// </summary>  
        /// <param name="repCapProcess">Database record.</param>  
        /// <exception cref="T:System.ArgumentNullException"><paramref name="repCapProcess" /> is <see langword="null" />.</exception>  
        public ReportCaptureProcess(repcapprocess repCapProcess)  
        {  
            // A null record is rejected here, so every property below can read and write the
            // record without a null check.
            Guard.VerifyArgumentNotNull(repCapProcess);  
  
            _repCapProcess = repCapProcess;  
        }  
          
        /// <summary>  
        /// Gets or sets the external system ID.  
        /// </summary>  
        /// <value>  
        /// The external system ID.  
        /// </value>  
        public long ExternalSystemID  
        {  
            // Each property reads and writes the record directly, so a change is visible to
            // anything else that holds the same record.
            get => _repCapProcess.extsystemnum;  
            set => _repCapProcess.extsystemnum = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the ID of the process that responds to RCGETPROGRESS_AC  
        /// actions.  
        /// </summary>  
        /// <value>  
        /// The get progress process ID.  
        /// </value>  
        public long GetProcessID  
        {  
            get => _repCapProcess.getprocessid;  
            set => _repCapProcess.getprocessid = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the ID of the process that is executed periodically.  
        /// </summary>  
        /// <value>  
        /// The set process ID.  
        /// </value>  
        public long SetProcessID  
        {  
            get => _repCapProcess.setprocessid;  
            set => _repCapProcess.setprocessid = value;  
        }  
  
        /// <summary>  
        /// Gets or sets a value indicating whether the process is run by an  
        /// external application.  
        /// </summary>  
        /// <value>  
        /// If the process is external, it will not be run by RalmedexIISScript.  
        /// This is mostly for backwards compatibility, as older Report Capture  
        /// did not use SourceReportCapture to run the processes.  
        /// </value>  
        public bool IsExternal  
        {  
            // The column stores a flag as 1 or 0; any value other than 1 reads as false.
            get => _repCapProcess.isexternal == 1;  
            set => _repCapProcess.isexternal = value ? 1 : 0;  
        }  
  
        /// <summary>  
        /// Gets or sets a value indicating whether the setprocess is able to  
        /// be paused. Not used anymore.  
        /// </summary>  
        /// <value><c>true</c> if this instance is pausable; otherwise, <c>false</c>.</value>  
        public bool Pausable  
        {  
            // As with IsExternal, only a stored 1 reads as true.
            get => _repCapProcess.ispausable == 1;  
            set => _repCapProcess.ispausable = value ? 1 : 0;  
        }  
  
        /// <summary>  
        /// Gets or sets the process description.  
        /// </summary>  
        /// <value>  
        /// The process description is a short (less than 500 characters)  
        /// description of the process run by this setprocess.  
        /// </value>  
        public string ProcessDescription  
        {  
            get => _repCapProcess.processdescription;  
            set => _repCapProcess.processdescription = value;  
        }  
    }  
  
    /// <summary>  
    /// A list of report capture processes.  
    /// </summary>  
    class ReportCaptureProcessList : List<ReportCaptureProcess>  
    {  
    }  
}  
