using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class ICAPVendorIdentifierList : List<ICAPVendorIdentifier>
    {
    }
}
