namespace Meldanix.Common.Forms
{
    public class TranslationLineItem
    {
    }
}
