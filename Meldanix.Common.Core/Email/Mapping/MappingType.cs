namespace Meldanix.Common.Core.Email.Mapping
{
    /// <summary>
    /// The kind of an email property mapping, and so which mapping factory executes it: a keyword
    /// mapping, an attachment mapping (AttachmentMappingFactory) or an email metadata mapping
    /// (EmailMappingFactory). The attachment mapping factory and the workflow tasks spell the
    /// attachment kind differently; both spellings share its number.
    /// </summary>
    public enum MappingType
    {
        Keyword = 0,
        Attachment = 1,
        EmailMapping = 2,
        AttachmentMapping = Attachment,
    }
}
