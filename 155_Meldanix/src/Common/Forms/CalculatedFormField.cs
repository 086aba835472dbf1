namespace Meldanix.Common.Forms
{
    public class CalculatedFormField : FormFieldBase
    {
    }
}
