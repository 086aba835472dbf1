namespace Meldanix.Common.Forms
{
    public class AttachmentFormField : FormFieldBase
    {
    }
}
