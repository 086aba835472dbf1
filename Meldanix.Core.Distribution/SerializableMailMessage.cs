/*
 * Builds a serializable snapshot of a mail message: the constructor copies its addresses, text,
 * priority, headers and attachment contents into plain fields, and GetStream then
 * binary-serializes that snapshot into a new memory stream. The nested attachment type holds each
 * attachment's name, media type and bytes, so the serialized form carries no live streams. The
 * data is captured once, so later changes to the source message do not reach the snapshot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Runtime.Serialization.Formatters.Binary;

namespace Meldanix.Core.Distribution
{
    /// <summary>
    /// A copy of a System.Net.Mail.MailMessage (which cannot be serialized itself) that can be
    /// written to a stream: the addresses, subject, body, priority, headers and the attachments with
    /// their content. GetStream gives the binary-serialized copy, positioned at its start.
    /// </summary>
    [Serializable]
    public class SerializableMailMessage
    {
        private readonly string _from;
        /// <summary>
        /// These collections start empty, so a message with no CC or reply-to addresses serializes
        /// empty lists, not nulls.
        /// </summary>
        private readonly List<string> _to = new List<string>();
        private readonly List<string> _cc = new List<string>();
        private readonly List<string> _bcc = new List<string>();
        private readonly List<string> _replyTo = new List<string>();
        private readonly string _subject;
        private readonly string _body;
        private readonly bool _isBodyHtml;
        private readonly MailPriority _priority;
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        private readonly List<SerializableAttachment> _attachments = new List<SerializableAttachment>();

        public SerializableMailMessage(MailMessage mailMessage)
        {
            if (mailMessage == null)
            {
                throw new ArgumentNullException(nameof(mailMessage));
            }
            // A message with no sender leaves _from null instead of throwing; each address is kept
            // in its ToString form.
            _from = mailMessage.From?.ToString();
            foreach (MailAddress address in mailMessage.To)
            {
                _to.Add(address.ToString());
            }
            foreach (MailAddress address in mailMessage.CC)
            {
                _cc.Add(address.ToString());
            }
            foreach (MailAddress address in mailMessage.Bcc)
            {
                _bcc.Add(address.ToString());
            }
            foreach (MailAddress address in mailMessage.ReplyToList)
            {
                _replyTo.Add(address.ToString());
            }
            _subject = mailMessage.Subject;
            _body = mailMessage.Body;
            _isBodyHtml = mailMessage.IsBodyHtml;
            _priority = mailMessage.Priority;
            // Headers are copied by name; a name with several values keeps the single comma-joined
            // value that the header collection's indexer returns.
            foreach (string name in mailMessage.Headers.AllKeys)
            {
                _headers[name] = mailMessage.Headers[name];
            }
            foreach (Attachment attachment in mailMessage.Attachments)
            {
                _attachments.Add(new SerializableAttachment(attachment));
            }
        }

        /// <summary>
        /// A new stream holding the serialized message, positioned at its start.
        /// </summary>
        public MemoryStream GetStream()
        {
            MemoryStream stream = new MemoryStream();
            // Every object in the graph must be marked serializable, which is why the nested
            // attachment class has the attribute as well.
            new BinaryFormatter().Serialize(stream, this);
            stream.Position = 0;
            return stream;
        }

        [Serializable]
        private class SerializableAttachment
        {
            private readonly string _name;
            private readonly string _mediaType;
            private readonly byte[] _content;

            public SerializableAttachment(Attachment attachment)
            {
                _name = attachment.Name;
                // An attachment without a content type keeps a null media type.
                _mediaType = attachment.ContentType?.MediaType;
                Stream contentStream = attachment.ContentStream;
                using (MemoryStream copy = new MemoryStream())
                {
                    // The attachment's stream is read from its start and left there, so the
                    // message can still be sent afterwards.
                    if (contentStream.CanSeek)
                    {
                        contentStream.Position = 0;
                    }
                    // A stream that cannot seek is copied from its current position, so content
                    // already read is not in the copy.
                    contentStream.CopyTo(copy);
                    if (contentStream.CanSeek)
                    {
                        contentStream.Position = 0;
                    }
                    // The whole attachment is held as a byte array, so the serialized size grows
                    // with the size of the attachments.
                    _content = copy.ToArray();
                }
            }
        }
    }
}
