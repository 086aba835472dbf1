namespace Meldanix.Common.Forms
{
    public class FormWriterFactory
    {
    }
}
