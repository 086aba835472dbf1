namespace Meldanix.Common.Forms
{
    public class TranslationImportSettings
    {
    }
}
