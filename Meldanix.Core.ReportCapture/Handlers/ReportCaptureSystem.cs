using System;  
using System.Collections.Generic;  
using Meldanix.Common;  
using FenteLor;  
using Guard = Meldanix.Common.Guard;
  
namespace Meldanix.Core.ReportCapture.Handlers  
{  
    /// <summary>  
    /// This class is a wrapper on top of the database ReportCaptureSystem DBO.  
    /// It is used to make interacting with Report Capture systems less tedious.  
    /// </summary>  
    class ReportCaptureSystem  
    {  
        private repcapsystem _repCapSystem;  
  
        /// <summary>  
        /// Initializes a new instance of the <see cref="ReportCaptureSystem"/> class.  
        /// </summary>  
        /// <param name="repCapSystem">Database DBO the system represents.</param>  
        /// <exception cref="T:System.ArgumentNullException"><paramref name="repCapSystem" /> is <see langword="null" />.</exception>  
        public ReportCaptureSystem(repcapsystem repCapSystem)  
        {  
            // A null record is rejected, so the properties below can dereference it without a
            // check.
            Guard.VerifyArgumentNotNull(repCapSystem);  
  
            _repCapSystem = repCapSystem;  
        }  
  
        /// <summary>  
        /// Gets or sets the external system ID.  
        /// </summary>  
        /// <value>  
        /// The external system ID.  
        /// </value>  
        public long ExternalSystemID  
        {  
            get => _repCapSystem.extsystemnum;  
            set => _repCapSystem.extsystemnum = value;  
        }  
  
        /// <summary>  
        /// Gets or sets a value indicating whether this <see cref="ReportCaptureSystem"/> is paused.  
        /// </summary>  
        /// <value>  
        ///   <c>true</c> if paused; otherwise, <c>false</c>.  
        /// </value>  
        public bool Paused  
        {  
            // Only a stored 1 counts as paused; any other number reads as not paused.
            get => _repCapSystem.ispaused == 1;  
            set => _repCapSystem.ispaused = value ? 1 : 0;  
        }  
    }  
  
    class ReportCaptureSystemList : List<ReportCaptureSystem>  
    {  
    }  
}  
