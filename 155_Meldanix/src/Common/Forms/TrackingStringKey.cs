namespace Meldanix.Common.Forms
{
    public class TrackingStringKey
    {
    }
}
