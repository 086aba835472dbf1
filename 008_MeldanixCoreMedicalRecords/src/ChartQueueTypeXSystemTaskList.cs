using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// An <see cref="ChartQueueTypeXSystemTask"/> list type.
	/// </summary>
	public class ChartQueueTypeXSystemTaskList : DataObjectList<ChartQueueTypeXSystemTask>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChartQueueTypeXSystemTaskList"/> class.
		/// </summary>
		public ChartQueueTypeXSystemTaskList()
		{
		}
	}
}
