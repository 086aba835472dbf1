namespace Meldanix.Common.Forms
{
    public class TrackingTranslationReference
    {
    }
}
