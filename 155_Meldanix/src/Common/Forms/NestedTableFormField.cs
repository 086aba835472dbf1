namespace Meldanix.Common.Forms
{
    public class NestedTableFormField : FormFieldBase
    {
    }
}
