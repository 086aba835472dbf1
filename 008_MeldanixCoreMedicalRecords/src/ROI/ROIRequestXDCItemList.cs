using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
	/// <summary>
	/// A list of links from a request to its documents.
	/// </summary>
	public class ROIRequestXDCItemList
        : DataObjectList<ROIRequestXDCItem>
	{
        public ROIRequestXDCItemList(): base()
		{
		}

	}
}
