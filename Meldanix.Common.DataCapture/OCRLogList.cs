using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class OCRLogList : List<OCRLog>
    {
    }
}
