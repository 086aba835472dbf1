using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class ICCaptureConfigurationList : List<ICCaptureConfiguration>
    {
    }
}
