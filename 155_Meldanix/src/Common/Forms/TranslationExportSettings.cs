namespace Meldanix.Common.Forms
{
    public class TranslationExportSettings
    {
    }
}
