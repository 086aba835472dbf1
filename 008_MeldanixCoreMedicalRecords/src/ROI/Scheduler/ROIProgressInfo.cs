using Meldanix.Common.Core.Scheduler;

namespace Meldanix.Core.MedicalRecords.ROI.Scheduler {
	/// <summary>
	/// Wraps plain progress text for this task.
	/// </summary>
	public class ROIProgressInfo : ExecuteTaskProgressInfo{
		public ROIProgressInfo(string text) : base(text) { }
	}
}
