using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// An <see cref="ChartQueueTransactionLog"/> list type
	/// </summary>
	public class ChartQueueTransactionLogList : DataObjectList<ChartQueueTransactionLog>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChartQueueTransactionLogList"/> class.
		/// </summary>
		public ChartQueueTransactionLogList()
		{
		}
	}
}
