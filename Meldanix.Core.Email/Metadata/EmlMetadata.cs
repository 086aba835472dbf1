using Aspose.Email;
using Aspose.Email.Mapi;
using Meldanix.Common.Core.Email.Mapping;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Meldanix.Core.Email.Metadata
{
    /// <summary>
    /// A class for reading meta data from eml file and provide meaningful strings.
    /// </summary>
    public sealed class EmlMetadata : IMailMetadata, IDisposable
    {
        /// <summary>
        /// The wrapped message is owned by this object and is disposed with it, so callers must not
        /// dispose it separately.
        /// </summary>
        private MailMessage _mailMessage;
        private long _mailMessageByteLength;
        private string _mailMessageSenderAddress;
        private string _mailMessageSenderName;
        private Dictionary<string, string> _caseInsensitiveHeaders;
        private IEnumerable<string> _lowercaseSensitiveHeaderStrings;
        private List<IAttachmentMetadata> _attachments;
        private bool _isDisposed;


        /// <summary>
        /// Constructs an object to hold Email metadata.
        /// </summary>
        public EmlMetadata(MailMessage mailMessage)
        {
            _mailMessage = mailMessage;
        }

        ~EmlMetadata()
        {
            Dispose(false);
        }

        private long MailMessageByteLength
        {
            get
            {
                // Zero doubles as "not yet measured", so a message that saves to zero bytes is
                // re-saved on every read.
                if (_mailMessageByteLength == 0)
                {
                    using(MemoryStream stream = new MemoryStream())
                    {
                        // The size is measured by saving the whole message to memory, so the first
                        // read costs a full serialization.
                        _mailMessage.Save(stream);
                        _mailMessageByteLength = stream.Length;
                    }
                }

                return _mailMessageByteLength;
            }
        }

        private string MailMessageSenderAddress
        {
            get
            {
                // Null means "not yet computed"; an empty string is cached when no usable address
                // exists, so the lookup runs once.
                if(_mailMessageSenderAddress == null)
                {
                    _mailMessageSenderAddress = string.Empty;
                    // Sender takes priority over From, and when Sender is present From is never
                    // consulted, even if Sender has no usable address.
                    if(_mailMessage.Sender != null)
                    {
                        if(!string.IsNullOrWhiteSpace(_mailMessage.Sender.Address))
                        {
                            _mailMessageSenderAddress = _mailMessage.Sender.Address;
                        }
                        else if(!string.IsNullOrWhiteSpace(_mailMessage.Sender.OriginalAddressString))
                        {
                            _mailMessageSenderAddress = _mailMessage.Sender.OriginalAddressString;
                        }
                    }
                    else if(_mailMessage.From != null)
                    {
                        if (!string.IsNullOrWhiteSpace(_mailMessage.From.Address))
                        {
                            _mailMessageSenderAddress = _mailMessage.From.Address;
                        }
                        else if(!string.IsNullOrWhiteSpace(_mailMessage.From.OriginalAddressString))
                        {
                            _mailMessageSenderAddress = _mailMessage.From.OriginalAddressString;
                        }
                    }
                }

                return _mailMessageSenderAddress;
            }
        }

        private string MailMessageSenderName
        {
            get
            {
                // Same caching and Sender-before-From rule as the address, falling back from
                // display name to the user part.
                if (_mailMessageSenderName == null)
                {
                    _mailMessageSenderName = string.Empty;
                    if(_mailMessage.Sender != null)
                    {
                        if(!string.IsNullOrWhiteSpace(_mailMessage.Sender.DisplayName))
                        {
                            _mailMessageSenderName = _mailMessage.Sender.DisplayName;
                        }
                        else if(!string.IsNullOrWhiteSpace(_mailMessage.Sender.User))
                        {
                            _mailMessageSenderName = _mailMessage.Sender.User;
                        }
                    }
                    else if(_mailMessage.From != null)
                    {
                        if (!string.IsNullOrWhiteSpace(_mailMessage.From.DisplayName))
                        {
                            _mailMessageSenderName = _mailMessage.From.DisplayName;
                        }
                        else if(!string.IsNullOrWhiteSpace(_mailMessage.From.User))
                        {
                            _mailMessageSenderName = _mailMessage.From.User;
                        }
                    }
                }

                return _mailMessageSenderName;
            }
        }

        private Dictionary<string, string> LowercaseSensitiveHeaders
        {
            get
            {
                // Both header names and values are lowered with the current culture, so returned
                // values lose their original case and a repeated header name keeps only its last
                // value.
                if(_caseInsensitiveHeaders == null)
                {
                    _caseInsensitiveHeaders = new Dictionary<string, string>();
                    foreach(string key in _mailMessage.Headers.Keys)
                    {
                        string value = _mailMessage.Headers[key].ToLowerCurrentCulture();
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
                    // The query is cached unevaluated, so each enumeration re-reads the dictionary
                    // and formats the entries again.
                    _lowercaseSensitiveHeaderStrings = LowercaseSensitiveHeaders.Select(x => $"{x.Key}:{x.Value}");
                }

                return _lowercaseSensitiveHeaderStrings;
            }

        }

        private IEnumerable<IAttachmentMetadata> AttachmentMetadatas
        {
            get
            {
                // An empty list is rebuilt on every read, so a message without attachments
                // re-scans its collections each time.
                if(_attachments == null || _attachments.Count() == 0)
                {
                    _attachments = new List<IAttachmentMetadata>();
                    foreach(Attachment attachment in _mailMessage.Attachments)
                    {
                        IAttachmentMetadata metadata = new EmlAttachmentMetadata(attachment);
                        _attachments.Add(metadata);
                    }

                    // Linked resources, such as inline images, are listed after regular
                    // attachments, so this list can be longer than AttachmentCount.
                    foreach (LinkedResource linkedResource in _mailMessage.LinkedResources)
                    {
                        IAttachmentMetadata metadata = new EmlLinkedResourceMetadata(linkedResource);
                        _attachments.Add(metadata);
                    }
                }

                return _attachments;
            }
        }

        /// <summary>
        /// The number of attachments in the email.
        /// </summary>
        public long AttachmentCount => _mailMessage.Attachments.Count;

        /// <summary>
        /// The display names of attachments in the email.
        /// </summary>
        public IEnumerable<string> AttachmentDisplayNames => _mailMessage.Attachments.Select(x => x.Name);

        /// <summary>
        /// The text of the email. Attachments are not included in this property.
        /// </summary>
        public string Body
        {
            get
            {
                if (_mailMessage.IsBodyHtml)
                {
                    var htmlDocument = new HtmlAgilityPack.HtmlDocument();
                    htmlDocument.LoadHtml(_mailMessage.HtmlBody);

                    // Comments are removed first because InnerText would otherwise include their
                    // text, for example conditional markup left in the body.
                    var comments = htmlDocument.DocumentNode.SelectNodes("//comment()");
                    if (comments != null)
                    {
                        comments.SafeForEach(c => c.Remove());
                    }

                    // The text is decoded twice, once here and once inside StripHTML, and tags
                    // that survive the first decode as literal text are then stripped.
                    return (StripHTML(
                        System.Net.WebUtility.HtmlDecode(htmlDocument.DocumentNode.InnerText)).Trim());
                }
                // Plain-text bodies are returned as stored, apart from trimming.
                return _mailMessage.Body.Trim();
            }
            
        }

        /// <summary>
        /// Strip HTML from a string
        /// </summary>
        public static string StripHTML(string HTMLText, bool decode = true)
        {
            // Removes anything between angle brackets, so a literal "<" followed later by ">" in
            // ordinary text is also removed.
            var reg = new System.Text.RegularExpressions.Regex(@"<[^>]+>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            var stripped = reg.Replace(HTMLText, "");
            return decode ? System.Web.HttpUtility.HtmlDecode(stripped) : stripped;
        }

        /// <summary>
        /// The format of the body of the email.
        /// </summary>
        public Aspose.Email.Mapi.BodyContentType BodyFormat => _mailMessage.BodyType;

        /// <summary>
        /// The addresses of the carbon copies of the email.
        /// </summary>
        public IEnumerable<string> CCAddresses => _mailMessage.CC.Select(x => !string.IsNullOrWhiteSpace(x.Address) ? x.Address : x.OriginalAddressString).Where(x => !string.IsNullOrWhiteSpace(x));
        /// <summary>
        /// The display names of the carbon copies of the email.
        /// </summary>
        public IEnumerable<string> CCDisplayNames => _mailMessage.CC.Select(x => !string.IsNullOrWhiteSpace(x.DisplayName) ? x.DisplayName : x.User).Where(x => !string.IsNullOrWhiteSpace(x));

        /// <summary>
        /// The date the email was sent.
        /// </summary>
        public string DateSent => Meldanix.Common.Core.Email.Utility.ToOffsetString(_mailMessage.Date);

        /// <summary>
        /// The message identifier of the email.
        /// </summary>
        public string MessageId => _mailMessage.MessageId;

        /// <summary>
        /// The message size in bytes.
        /// </summary>
        public long MessageByteLength => MailMessageByteLength;

        /// <summary>
        /// The level of importance to the email.
        /// </summary>
        public MailImportance Importance
        {
            get
            {
                switch(_mailMessage.Priority)
                {
                    case MailPriority.High:
                        return MailImportance.High;
                    case MailPriority.Low:
                        return MailImportance.Low;
                    default:
                        return MailImportance.Normal;
                }
            }
        }

        /// <summary>
        /// The addresses the original recipient wants to CC on a reply. The value is from the CC and Sender metadata.
        /// </summary>
        public IEnumerable<string> ReplyToAddresses
        {
            get
            {
                // A set removes duplicates, so the sender appears once even if also copied; the
                // order of the result is not defined.
                HashSet<string> addresses = CCAddresses.ToHashSet();
                if (!string.IsNullOrEmpty(this.SenderAddress))
                {
                    addresses.Add(this.SenderAddress);
                }

                return addresses;
            }
        }
        /// <summary>
        /// The names the original recipient wants to display on a reply. The value is from the CC and Sender metadata.
        /// </summary>
        public IEnumerable<string> ReplyToDisplayNames
        {
            get
            {
                HashSet<string> addresses = CCDisplayNames.ToHashSet();
                if (!string.IsNullOrEmpty(this.SenderDisplayName))
                {
                    addresses.Add(this.SenderDisplayName);
                }

                return addresses;
            }
        }

        /// <summary>
        /// The email address of the sender.
        /// </summary>
        public string SenderAddress => MailMessageSenderAddress;

        /// <summary>
        /// The display name of the sender.
        /// </summary>
        public string SenderDisplayName => MailMessageSenderName;

        /// <summary>
        /// The level to indicate how sensitive the email should be treated.
        /// </summary>
        public Meldanix.Common.Core.Email.Mapping.MailSensitivity Sensitivity
        {
            get
            {
                // Normal and None both map to None, and any unlisted value also falls back to
                // None.
                switch(_mailMessage.Sensitivity)
                {
                    case Aspose.Email.MailSensitivity.Normal:
                    case Aspose.Email.MailSensitivity.None:
                        return Meldanix.Common.Core.Email.Mapping.MailSensitivity.None;
                    case Aspose.Email.MailSensitivity.Personal:
                        return Meldanix.Common.Core.Email.Mapping.MailSensitivity.Personal;
                    case Aspose.Email.MailSensitivity.Private:
                        return Meldanix.Common.Core.Email.Mapping.MailSensitivity.Private;
                    case Aspose.Email.MailSensitivity.CompanyConfidential:
                        return Meldanix.Common.Core.Email.Mapping.MailSensitivity.Company;
                    default:
                        return Meldanix.Common.Core.Email.Mapping.MailSensitivity.None;
                }
            }
        }

        /// <summary>
        /// The subject of the email.
        /// </summary>
        public string Subject => _mailMessage.Subject;

        /// <summary>
        /// The email addresses of the recipients.
        /// </summary>
        public IEnumerable<string> ToAddresses => _mailMessage.To.Select(x => !string.IsNullOrWhiteSpace(x.Address) ? x.Address : x.OriginalAddressString).Where(x => !string.IsNullOrWhiteSpace(x));
        /// <summary>
        /// The display names of the recipients.
        /// </summary>
        public IEnumerable<string> ToDisplayNames => _mailMessage.To.Select(x => !string.IsNullOrWhiteSpace(x.DisplayName) ? x.DisplayName : x.User).Where(x => !string.IsNullOrWhiteSpace(x));

        /// <summary>
        /// A list of all email headers, all with the format "header_name:header_value".
        /// </summary>
        public IEnumerable<string> Headers => LowercaseSensitiveHeaderStrings;

        /// <summary>
        /// The attachments of the email.
        /// </summary>
        public IEnumerable<IAttachmentMetadata> Attachments => AttachmentMetadatas;

        /// <summary>
        /// Get the value of a specified email header. Returns empty string if there is no such header.
        /// </summary>
        public string GetHeaderValue(string argument)
        {
            // The argument is lowered with the same culture as the stored keys, so lookup ignores
            // case; TryGetValue leaves the value null when the key is missing.
            LowercaseSensitiveHeaders.TryGetValue(argument.ToLowerCurrentCulture(), out var value);
            return value ?? string.Empty;
        }

        /// <summary>
        /// Write the email to the stream.
        /// </summary>
        public void WriteHtml(Stream stream)
        {
            // Saves the whole message, headers included, in HTML form rather than only the body.
            _mailMessage.Save(stream, SaveOptions.DefaultHtml);
        }

        /// <summary>
        /// Managed members are released only on an explicit Dispose; the finalizer just marks the
        /// object disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if(!_isDisposed)
            {
                if(disposing)
                {
                    if (_mailMessage != null)
                    {
                        // Attachment wrappers are disposed after the message, and only if the
                        // attachment list was ever built.
                        _mailMessage.Dispose();
                        _mailMessage = null;
                    }
                    if (_attachments != null)
                    {
                        foreach (IAttachmentMetadata attachment in _attachments)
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
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
