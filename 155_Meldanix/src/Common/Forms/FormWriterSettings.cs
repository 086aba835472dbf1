namespace Meldanix.Common.Forms
{
    public class FormWriterSettings
    {
    }
}
