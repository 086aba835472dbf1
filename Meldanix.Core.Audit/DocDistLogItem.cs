/*
 * Defines the doc dist recipient audit entries for creation, alteration and deletion. Each
 * subclass of StmtRecipientLogItem fixes one DocDistLogEvent (Make, Modify or Delete) and builds a
 * localized message in ServerLogLocale from the user name and the recipient name.
 */
using Meldanix.Localization;
using static Meldanix.Core.Audit.DocDistAuditEntry;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit log entry for logging Doc Dist objects.
    /// </summary>
    /// <remarks>This is used internally to save the state of various objects.</remarks>
    public static class DocDistLogItem
    {
        internal class CreateRecipient : StmtRecipientLogItem
        {
            internal override DocDistLogEvent LogAction => DocDistLogEvent.Make;

            protected sealed override string FormatMessage()
            {
                // The created and altered messages also pass GetIdKeywordsString() as a third
                // argument, so their resources take one more placeholder than the deletion
                // message.
                return Strings.GetString(
                    "STR_RC_DOCDIST_CREATED_RECIPIENT", 
                    ServerLogLocale, 
                    UserName, 
                    RecipientName, 
                    GetIdKeywordsString());
            }
        }

        internal class AlterRecipient : StmtRecipientLogItem
        {
            internal override DocDistLogEvent LogAction => DocDistLogEvent.Modify;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString(
                    "STR_RC_DOCDIST_ALTERED_RECIPIENT",
                    ServerLogLocale,
                    UserName,
                    RecipientName,
                    GetIdKeywordsString());
            }
        }

        internal class DeleteRecipient : StmtRecipientLogItem
        {
            internal override DocDistLogEvent LogAction => DocDistLogEvent.Delete;

            protected sealed override string FormatMessage()
            {
                // No id keywords string is passed for a deleted recipient, so only the user name
                // and recipient name reach the resource.
                return Strings.GetString(
                    "STR_RC_DOCDIST_DELETED_RECIPIENT",
                    ServerLogLocale,
                    UserName,
                    RecipientName);
            }
        }
    }
}
