namespace Meldanix.Common.Forms
{
    public class ExportedTranslatedString
    {
    }
}
