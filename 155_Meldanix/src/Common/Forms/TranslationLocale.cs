namespace Meldanix.Common.Forms
{
    public class TranslationLocale
    {
    }
}
