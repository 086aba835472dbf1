namespace Meldanix.Common.Forms
{
    public class RepeaterFieldChangeInfo
    {
    }
}
