using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class ICEOBPayorList : List<ICEOBPayor>
    {
    }
}
