using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class EOBMappedDataTypeList : List<EOBMappedDataType>
    {
    }
}
