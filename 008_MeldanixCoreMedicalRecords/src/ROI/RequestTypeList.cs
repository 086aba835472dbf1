namespace Meldanix.Core.MedicalRecords.ROI
{
    using Meldanix.Core.MedicalRecords.ROI.Data;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;

    /// <summary>
    /// A collection of RequestType
    /// </summary>
    public class RequestTypeList : DataObjectList<RequestType>
    {
        /// <summary>
        /// Initializes a new instance of the <c>RequestTypeList</c> class, using default values for the properties.
        /// </summary>
        public RequestTypeList()
            : base()
        {
        }
    }
}
