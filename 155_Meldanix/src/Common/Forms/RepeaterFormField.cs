namespace Meldanix.Common.Forms
{
    public class RepeaterFormField : FormFieldBase
    {
    }
}
