namespace Meldanix.Common.Forms
{
    public class RepeaterItem
    {
    }
}
