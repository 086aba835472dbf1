namespace Meldanix.Common.Forms
{
    public class RepeaterFieldValue
    {
    }
}
