/*
 * Typed DataObjectList of ICCaptureConfiguration, adding no members or behavior here.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICCaptureConfigurationList : Meldanix.Data.Legacy.DataObjectList<ICCaptureConfiguration>
    {
    }
}
