namespace Meldanix.Common.Core.UnityForms.Translations
{
    public enum UnityFormStringType
    {
        ActionOption,
        AttachmentName,
        AttachmentInstructions,
        Forms,
        Application,
        EventOption,
        EventAction,
        Attachment,
        ReverseLookup,
        FormField,
        AttachmentButtonText,
        AttachmentGroupText,
        OptionText,
        ParagraphText,
        LabelText,
        Choice,
        Page,
        Element,
        Text,
        Attribute,
    }
}
