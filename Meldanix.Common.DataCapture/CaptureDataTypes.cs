namespace Meldanix.Common.DataCapture
{
    public enum CaptureDataTypes
    {
        DataNoMatch,
        /// <summary>
        /// The company an AP document belongs to (mapped to the company ID keyword type of a scan
        /// queue's document types); no file gives its number.
        /// </summary>
        CompanyID = 1
    }
}
