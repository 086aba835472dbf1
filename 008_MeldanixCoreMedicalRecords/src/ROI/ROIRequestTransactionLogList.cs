using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
	/// <summary>
	/// A list of status history rows for a request.
	/// </summary>
	public class ROIRequestTransactionLogList
        : DataObjectList<ROIRequestTransactionAudit>
	{
        public ROIRequestTransactionLogList(): base()
		{
		}
	}
}
