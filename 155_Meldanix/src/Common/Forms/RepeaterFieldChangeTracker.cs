namespace Meldanix.Common.Forms
{
    public class RepeaterFieldChangeTracker
    {
    }
}
