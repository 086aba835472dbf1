namespace Meldanix.Common.Forms
{
    public class FormContext
    {
    }
}
