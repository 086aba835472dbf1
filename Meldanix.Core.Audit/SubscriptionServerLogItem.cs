/*
 * Builds subscription-server log items, one sealed class for each mail-processor event. Each
 * constructor passes a fixed SSLogEvent value to SSLogItemBase. Callers then fill the public
 * properties, and FormatMessage later builds the text by passing a resource key and those
 * properties to Strings.GetString. The properties must therefore be set before the message is
 * formatted. These lookups pass no locale argument.
 */
using Meldanix.Common.Core.SubscriptionServer;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.Audit
{
    internal static class SubscriptionServerLogItem
    {
        internal sealed class SSMailProcessorEmailArchiveFailed : SSLogItemBase
        {
            public string FileName { get; set; }

            /// <summary>
            /// The parameterless constructor fixes the event type, so each class always reports the
            /// same SSLogEvent whatever its properties hold.
            /// </summary>
            public SSMailProcessorEmailArchiveFailed() :
                base(SSLogEvent.SSMailProcessorEmailArchiveFailed)
            {
            }

            protected internal override string FormatMessage()
            {
                // ErrorMessage is not declared in this class, so it comes from SSLogItemBase. It
                // follows the file name in the argument list.
                return Strings.GetString( "STR_SS_MSG_UPLOAD_FAIL", FileName, ErrorMessage );
            }
        }

        internal sealed class MailProcessorEmailNoMessageID : SSLogItemBase
        {
            public string Subject { get; set; }

            public MailProcessorEmailNoMessageID() : 
                base(SSLogEvent.MailProcessorEmailNoMessageId)
            {
            }

            protected internal override string FormatMessage()
            {
                return Strings.GetString( "STR_SS_NO_UNIQUEID", Subject );
            }
        }
        internal sealed class MailProcessorChangeExtension : SSLogItemBase
        {
            public string OldExtension { get; set; }
            public string NewExtension { get; set; }

            public MailProcessorChangeExtension() : 
                base(SSLogEvent.MailProcessorChangeExtension)
            {
            }

            protected internal override string FormatMessage()
            {
                // The two extensions are passed old first, then new.
                return Strings.GetString( "STR_SS_MSG_CHANGE_EXTENSION", OldExtension, NewExtension );
            }
        }
    
        internal sealed class MailProcessorEmptyAttachment : SSLogItemBase
        {
            public string AttachmentName { get; set; }

            public MailProcessorEmptyAttachment() : 
                base(SSLogEvent.MailProcessorEmptyAttachment)
            {   
            }

            protected internal override string FormatMessage()
            {
                // Uses the same name-then-error argument pairing as the email archive failure
                // item.
                return Strings.GetString( "STR_SS_ATTACHMENT_UPLOAD_FAIL", AttachmentName, ErrorMessage );
            }
        }

        internal sealed class MailProcessorEmailArchive : SSLogItemBase
        {
            public Document doc { get; set; }

            public long AccountId { get; set; }

            public MailProcessorEmailArchive() : 
                base(SSLogEvent.MailProcessorEmail)
            {
            }

            protected internal override string FormatMessage()
            {
                // doc must be assigned before formatting. Its ID and BatchID are read directly, so
                // a null doc throws NullReferenceException.
                return Strings.GetString( "STR_SS_MSG_EMAIL_ARCHIVED", doc.ID, doc.BatchID, AccountId );
            }
        }

        internal sealed class MailProcessorEmailAttachmentArchive : SSLogItemBase
        {
            public Document doc { get; set; }

            public long AccountId { get; set; }

            public MailProcessorEmailAttachmentArchive() : 
                base(SSLogEvent.MailProcessorEmailAttachment)
            {
            }

            protected internal override string FormatMessage()
            {
                // Takes the same arguments as the email archive item, but the different event and
                // resource key keep attachment archives apart from whole emails.
                return Strings.GetString( "STR_SS_MSG_EMAILATTACHMENT_ARCHIVED", doc.ID, doc.BatchID, AccountId );
            }
        }

        internal sealed class MailProcessorServiceCallTrace : SSLogItemBase
        {
            public string ServiceMethodName { get; set; }

            public MailProcessorServiceCallTrace() :
                    base(SSLogEvent.MPServiceCallTrace) 
            {
            }

            protected internal override string FormatMessage()
            {
                // Only the method name is formatted; no error text is included.
                return Strings.GetString( "STR_SS_MSG_SERVICEMETHODNAME", ServiceMethodName );
            }
        }
    }
}
