using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class ICMappedDataTypeList : List<ICMappedDataType>
    {
    }
}
