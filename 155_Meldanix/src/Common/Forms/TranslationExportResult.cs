namespace Meldanix.Common.Forms
{
    public class TranslationExportResult
    {
    }
}
