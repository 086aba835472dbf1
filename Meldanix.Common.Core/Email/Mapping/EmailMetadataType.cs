/*
 * Lists the message properties an email mapping can read. Members take implicit values from 0 in
 * declaration order, and PropertyMappings saves them as numbers, so inserting or reordering
 * members changes what saved XML means.
 */
namespace Meldanix.Common.Core.Email.Mapping
{
    public enum EmailMetadataType
    {
        SenderAddress,
        SenderDisplayName,
        ToAddresses,
        ToDisplayNames,
        CCAddresses,
        CCDisplayNames,
        ReplyToAddresses,
        ReplyToDisplayNames,
        Subject,
        Importance,
        DateSent,
        MessageId,
        MessageSize,
        AttachmentCount,
        AttachmentDisplayNames,
        Body,
        BodyFormat,
        Sensitivity,
        AllHeaders,
        NamedHeader,
    }
}
