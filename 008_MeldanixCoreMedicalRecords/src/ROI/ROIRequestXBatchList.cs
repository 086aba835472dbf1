using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
	/// <summary>
	/// A list of request-to-batch links.
	/// </summary>
	public class ROIRequestXBatchList
        : DataObjectList<ROIRequestXBatch>
	{
        public ROIRequestXBatchList(): base()
		{
		}

	}
}
