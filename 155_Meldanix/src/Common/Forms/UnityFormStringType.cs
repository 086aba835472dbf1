namespace Meldanix.Common.Forms
{
    public enum UnityFormStringType
    {
        ActionOption,
        AttachmentName,
        AttachmentInstructions,
        Forms,
        Application
    }
}
