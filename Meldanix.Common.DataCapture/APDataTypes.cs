namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The AP field a capture data type fills: a capture data type's last two digits
    /// (see <see cref="ParsingUtility.GetAPDataTypeFromCaptureDataType"/>). No file gives the
    /// numbers; VendorCompanyID is 1 as <see cref="CaptureDataTypes.CompanyID"/> is.
    /// </summary>
    public enum APDataTypes
    {
        VendorCompanyID = 1,
        VendorID = 97,
        VendorName = 98,
        LineNumber = 99
    }
}
