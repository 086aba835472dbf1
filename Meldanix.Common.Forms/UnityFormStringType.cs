namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The kind of form string that a translation (a ufstringref row) belongs to: a label or text
    /// of a form element, an attachment's text, an action option, or the form or application
    /// itself.
    /// </summary>
    public enum UnityFormStringType
    {
        Forms,
        Application,
        Page,
        Element,
        FormField,
        FormLabel,
        FieldLabel,
        LabelText,
        ParagraphText,
        Text,
        Choice,
        OptionText,
        Attribute,
        ReverseLookup,
        EventAction,
        EventOption,
        ActionOption,
        ChildActionOption,
        Attachment,
        AttachmentName,
        AttachmentInstructions,
        AttachmentDisplayName,
        AttachmentTypeDisplayName,
        AttachmentDescription,
        AttachmentDocumentType,
        AttachmentButtonText,
        AttachmentGroupText
    }
}
