using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class ICAPVendorList : List<ICAPVendor>
    {
    }
}
