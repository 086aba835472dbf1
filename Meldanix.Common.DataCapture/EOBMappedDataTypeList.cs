/*
 * Collection type for EOBMappedDataType rows; adds nothing to its list base.
 */
namespace Meldanix.Common.DataCapture
{
    public class EOBMappedDataTypeList : Meldanix.Data.Legacy.DataObjectList<EOBMappedDataType>
    {
    }
}
