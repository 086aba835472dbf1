using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class ICEOBPayorIdentifierList : List<ICEOBPayorIdentifier>
    {
    }
}
