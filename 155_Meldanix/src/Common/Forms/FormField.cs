namespace Meldanix.Common.Forms
{
    public class FormField : FormFieldBase
    {
    }
}
