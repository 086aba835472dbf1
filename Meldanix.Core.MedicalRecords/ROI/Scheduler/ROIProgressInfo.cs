/*
 * Carries the progress message that the packet task reports through IProgress, adding no state or
 * behaviour beyond the base progress info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Scheduler;

namespace Meldanix.Core.MedicalRecords.ROI.Scheduler {
	/// <summary>
	/// Wraps plain progress text for this task.
	/// </summary>
	public class ROIProgressInfo : ExecuteTaskProgressInfo{
		/// <summary>
		/// The text arrives already formatted, since ReportProgress fills the localized
		/// placeholders first.
		/// </summary>
		public ROIProgressInfo(string text) : base(text) { }
	}
}
