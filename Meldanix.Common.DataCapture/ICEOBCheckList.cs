using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class ICEOBCheckList : List<ICEOBCheck>
    {
    }
}
