namespace Meldanix.Common.Forms
{
    public class ExportedString
    {
    }
}
