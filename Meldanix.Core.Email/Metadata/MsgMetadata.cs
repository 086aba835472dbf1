/*
 * Exposes a parsed Aspose MapiMessage through IMailMetadata as strings and string sequences,
 * turning null message fields into empty strings. Values that cost work, such as recipient
 * filters, serialized size, lowercased headers and attachment metadata, are computed on first read
 * and cached in private fields. Attachment metadata pairs each message attachment with a flag
 * saying whether its content id appears among the embedded images parsed from the HTML body.
 * Dispose releases the message and any attachment metadata already built, and sets the message
 * field to null, so members must be read before disposal.
 */
using Aspose.Email.Mapi;
using Meldanix;
using Meldanix.Common.Core.Email;
using Meldanix.Common.Core.Email.Mapping;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Meldanix.Core.Email.Metadata
{
    public sealed class MsgMetadata : IMailMetadata, IDisposable
    {
        /// <summary>
        /// This instance owns the message: Dispose disposes it, so callers hand it over and should
        /// not dispose it themselves.
        /// </summary>
        private MapiMessage _mapiMessage;
        private IEnumerable<MapiRecipient> _ccRecipients;
        private IEnumerable<MapiRecipient> _toRecipients;
        private long _mapiMessageByteLength;
        private Dictionary<string, string> _caseInsensitiveHeaders;
        private IEnumerable<string> _lowercaseSensitiveHeaderStrings;
        private List<IAttachmentMetadata> _attachments;
        /// <summary>
        /// Keeps repeated Dispose calls, or a call from the finalizer after Dispose, from releasing
        /// objects twice.
        /// </summary>
        private bool _isDisposed;

        public MsgMetadata(MapiMessage mapiMessage)
        {
            _mapiMessage = mapiMessage;
        }

        ~MsgMetadata()
        {
            // Passes false so that only the disposed flag is set; the managed message and
            // attachments are not touched from the finalizer.
            Dispose(disposing: false);
        }

        private IEnumerable<MapiRecipient> CCRecipients
        {
            get
            {
                if (_ccRecipients == null)
                {
                    // Only the deferred query is cached, not its results, so each enumeration
                    // filters the message's Recipients again.
                    _ccRecipients = from x in _mapiMessage.Recipients
                                    where x.RecipientType == MapiRecipientType.MAPI_CC
                                    select x;
                }
                return _ccRecipients;
            }
        }

        private IEnumerable<MapiRecipient> ToRecipients
        {
            get
            {
                if (_toRecipients == null)
                {
                    _toRecipients = from x in _mapiMessage.Recipients
                                    where x.RecipientType == MapiRecipientType.MAPI_TO
                                    select x;
                }
                return _toRecipients;
            }
        }

        private long MapiMessageByteLength
        {
            get
            {
                // Zero marks the value as not yet computed, so a message that saved to zero bytes
                // would be saved again on every read.
                if (_mapiMessageByteLength == 0L)
                {
                    using (var memoryStream = new MemoryStream())
                    {
                        // The size is that of the message as Save writes it now, found by
                        // serializing the whole message into memory; the first read costs a full
                        // save and a buffer of that size.
                        _mapiMessage.Save(memoryStream);
                        _mapiMessageByteLength = memoryStream.Length;
                    }
                }
                return _mapiMessageByteLength;
            }
        }

        private Dictionary<string, string> LowercaseSensitiveHeaders
        {
            get
            {
                if (_caseInsensitiveHeaders == null)
                {
                    _caseInsensitiveHeaders = new Dictionary<string, string>();
                    // Keys and values both pass through ToLowerCurrentCulture. Headers whose keys
                    // lowercase to the same text, such as "Subject" and "SUBJECT", collapse into
                    // one entry, and the last one written wins.
                    foreach (string key in _mapiMessage.Headers.Keys)
                    {
                        string value = _mapiMessage.Headers[key].ToLowerCurrentCulture();
                        _caseInsensitiveHeaders[key.ToLowerCurrentCulture()] = value;
                    }
                }
                return _caseInsensitiveHeaders;
            }
        }

        private IEnumerable<string> LowercaseSensitiveHeaderStrings
        {
            get
            {
                if (_lowercaseSensitiveHeaderStrings == null)
                {
                    // Each header becomes "key:value" with no space, for example key "x-mailer"
                    // and value "abc" give "x-mailer:abc"; the Select is deferred and runs again
                    // on each enumeration.
                    _lowercaseSensitiveHeaderStrings = LowercaseSensitiveHeaders.Select((KeyValuePair<string, string> x) => string.Format("{0}:{1}", x.Key, x.Value));
                }
                return _lowercaseSensitiveHeaderStrings;
            }
        }

        private IEnumerable<IAttachmentMetadata> AttachmentMetadatas
        {
            get
            {
                if (_attachments == null)
                {
                    _attachments = new List<IAttachmentMetadata>();
                    // Embedded image ids are parsed from the HTML body once, and every attachment
                    // is checked against that same set.
                    var embeddedAttachments = EmbeddedAttachmentHelper.ParseEmbeddedImages(_mapiMessage.BodyHtml);

                    foreach (MapiAttachment mapiAttachment in _mapiMessage.Attachments)
                    {
                        var isEmbedded = IsAttachmentEmbedded(mapiAttachment, _mapiMessage, embeddedAttachments);
                        // The metadata objects are kept in _attachments so that Dispose can
                        // release them.
                        var metadata = new MsgAttachmentMetadata(mapiAttachment, isEmbedded);
                        _attachments.Add(metadata);
                    }
                }
                return _attachments;
            }
        }

        /// <summary>
        /// Determines whether the content id of an attachment is among the embedded image ids of a msg.
        /// </summary>
        public static bool IsAttachmentEmbedded(MapiAttachment attachment, MapiMessage mapiMessage, HashSet<string> embeddedAttachments)
        {
            try
            {
                // load plain text attachment content Id. If it doesnt exist, try unicode. If neither exists, the attachment is not embedded.
                var contentId = attachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID)
                    ? attachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID].GetString()
                    : attachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID_W].GetString();
                return embeddedAttachments.Contains(contentId);
            }
            catch
            {
                // Any exception while reading the content id, such as neither property being
                // present, is treated as "not embedded".
                return false;
            }
        }

        public long AttachmentCount => _mapiMessage.Attachments.Count;

        /// <summary>
        /// A display name that is null, empty or whitespace falls back to the attachment's
        /// LongFileName.
        /// </summary>
        public IEnumerable<string> AttachmentDisplayNames => _mapiMessage.Attachments.Select((MapiAttachment x) => string.IsNullOrWhiteSpace(x.DisplayName) ? x.LongFileName : x.DisplayName);

        public string Body
        {
            get
            {
                // A null body becomes an empty string; otherwise surrounding whitespace is
                // trimmed.
                return _mapiMessage.Body?.Trim() ?? string.Empty;
            }
        }

        public BodyContentType BodyFormat => _mapiMessage.BodyType;

        public IEnumerable<string> CCAddresses => CCRecipients.Select((MapiRecipient x) => x.EmailAddress);

        public IEnumerable<string> CCDisplayNames => CCRecipients.Select((MapiRecipient x) => x.DisplayName);

        public string DateSent => _mapiMessage.ClientSubmitTime.ToOffsetString();

        public string MessageId => _mapiMessage.InternetMessageId ?? string.Empty;

        public long MessageByteLength => MapiMessageByteLength;

        public MailImportance Importance
        {
            get
            {
                // PR_IMPORTANCE values are mapped as 0 to low, 1 to normal and 2 to high. Values
                // above 2, negative values and a missing value all give normal; for example 5
                // returns early at the first check, and -1 matches no case and falls through.
                long? num = _mapiMessage.Properties[MapiPropertyTag.PR_IMPORTANCE]?.GetLong();
                if (num.HasValue)
                {
                    long valueOrDefault = num.GetValueOrDefault();
                    if (!(valueOrDefault <= 2))
                    {
                        return MailImportance.MailNormal;
                    }
                    switch (valueOrDefault)
                    {
                        case 0L:
                            return MailImportance.MailLow;
                        case 1L:
                            return MailImportance.MailNormal;
                        case 2L:
                            return MailImportance.MailHigh;
                    }
                }
                return MailImportance.MailNormal;
            }
        }

        public IEnumerable<string> ReplyToAddresses
        {
            get
            {
                // The set is built from the CC addresses plus the sender, not from a reply-to
                // header. Duplicates collapse under the default case-sensitive string comparison,
                // so a sender who is also on CC appears once, and the order is not guaranteed.
                HashSet<string> hashSet = CCAddresses.ToHashSet();
                if (!string.IsNullOrEmpty(SenderAddress))
                {
                    hashSet.Add(SenderAddress);
                }
                return hashSet;
            }
        }

        public IEnumerable<string> ReplyToDisplayNames
        {
            get
            {
                // Built the same way as the addresses but from display names. Names and addresses
                // are deduplicated separately, so the two sequences can differ in length and
                // cannot be paired by position.
                HashSet<string> hashSet = CCDisplayNames.ToHashSet();
                if (!string.IsNullOrEmpty(SenderDisplayName))
                {
                    hashSet.Add(SenderDisplayName);
                }
                return hashSet;
            }
        }

        public string SenderAddress => _mapiMessage.SenderSmtpAddress ?? string.Empty;

        public string SenderDisplayName => _mapiMessage.SenderName ?? string.Empty;

        public MailSensitivity Sensitivity
        {
            get
            {
                // Any sensitivity not listed below, including the none value, maps to MailNormal.
                switch (_mapiMessage.Sensitivity)
                {
                    default:
                        return MailSensitivity.MailNormal;
                    case MapiSensitivity.Personal:
                        return MailSensitivity.MailPersonal;
                    case MapiSensitivity.Private:
                        return MailSensitivity.MailPrivate;
                    case MapiSensitivity.CompanyConfidential:
                        return MailSensitivity.MailCompanyConfidential;
                }
            }
        }

        public string Subject => _mapiMessage.Subject ?? string.Empty;

        public IEnumerable<string> ToAddresses => ToRecipients.Select((MapiRecipient x) => x.EmailAddress);

        public IEnumerable<string> ToDisplayNames => ToRecipients.Select((MapiRecipient x) => x.DisplayName);

        public IEnumerable<string> Headers => LowercaseSensitiveHeaderStrings;

        public IEnumerable<IAttachmentMetadata> Attachments => AttachmentMetadatas;

        public string GetHeaderValue(string argument)
        {
            // The argument is lowercased the same way the keys were, which makes the lookup
            // case-insensitive; a header that is not found gives an empty string.
            LowercaseSensitiveHeaders.TryGetValue(argument.ToLowerCurrentCulture(), out var value);
            return value ?? string.Empty;
        }

        public void WriteHtml(Stream stream)
        {
            var conversionOptions = new MailConversionOptions
            {
                ConvertAsTnef = false
            };

            // The message is converted to a temporary MailMessage with TNEF conversion turned off,
            // and that copy is disposed once it has been written to the caller's stream as HTML.
            using (var mailMessage = _mapiMessage.ToMailMessage(conversionOptions))
            {
                mailMessage.Save(stream, Aspose.Email.SaveOptions.DefaultHtml);
            }
        }

        /// <summary>
        /// Releases the message and its attachment metadata.
        /// </summary>
        /// <param name="disposing">
        /// true when called from client Dispose method 
        /// or false when called from garbage collector.
        /// </param>
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // dispose of managed resources
                    if (_mapiMessage != null)
                    {
                        _mapiMessage.Dispose();
                        _mapiMessage = null;
                    }

                    // Only attachment metadata that was built by reading Attachments exists here;
                    // if Attachments was never read, there is nothing to dispose.
                    if (_attachments != null)
                    {
                        foreach (var attachment in _attachments)
                        {
                            attachment.Dispose();
                        }

                        _attachments = null;
                    }
                }
                _isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Finalization is suppressed because the managed cleanup has already run.
            GC.SuppressFinalize(this);
        }
    }
}
