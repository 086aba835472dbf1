using System.Collections.Generic;  
using Meldanix.Common.Core.ReportCapture;  
  
namespace Meldanix.Core.ReportCapture.Handlers  
{  
    /// <summary>  
    /// This class is a container class that holds progress information for  
    /// all the systems involved in Report Capture and continually updates  
    /// that information during an import.  
    /// </summary>  
    public class ReportCaptureProgress  
    {  
        /// <summary>  
        /// Progress on the rapserv batch import portion of Report Capture.  
        /// </summary>  
        public ReportCaptureProgressData BatchProgress;  
  
        /// <summary>  
        /// Progress on any external systems involved in the Report Capture  
        /// flow for the current batch.  
        /// </summary>  
        public List<ReportCaptureProgressData> ExternalSystemProgress = new List<ReportCaptureProgressData>();  
    }  
}
