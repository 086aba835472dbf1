namespace Meldanix.Common.Forms
{
    public class TranslationUsage
    {
    }
}
