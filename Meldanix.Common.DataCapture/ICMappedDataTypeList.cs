/*
 * A typed list of ICMappedDataType rows that adds nothing to its base.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICMappedDataTypeList : Meldanix.Data.Legacy.DataObjectList<ICMappedDataType>
    {
    }
}
