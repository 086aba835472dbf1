namespace Meldanix.Common.Forms
{
    public class TrackingTranslationString
    {
    }
}
