/*
 * Collection type for EOBCaptureLearn rows; adds nothing to its list base.
 */
namespace Meldanix.Common.DataCapture
{
    public class EOBCaptureLearnList : Meldanix.Data.Legacy.DataObjectList<EOBCaptureLearn>
    {
    }
}
