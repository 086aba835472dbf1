using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Email.Mapi;
using Meldanix.Common.Core.Email.Mapping;

namespace Meldanix.Core.Email.Metadata
{
    /// <summary>
    /// Probides metadata from a message file
    /// </summary>
    public interface IMailMetadata : IDisposable
    {
        /// <summary>
        /// The Message body
        /// </summary>
        string Body { get; }

        /// <summary>
        /// The send date
        /// </summary>
        string DateSent { get; }

        /// <summary>
        /// The MessageId
        /// </summary>
        string MessageId { get; }

        /// <summary>
        /// The address of the sender
        /// </summary>
        string SenderAddress { get; }

        /// <summary>
        /// The name of the sender
        /// </summary>
        string SenderDisplayName { get; }

        /// <summary>
        /// The message Subject
        /// </summary>
        string Subject { get; }

        /// <summary>
        /// The number of attachments
        /// </summary>
        long AttachmentCount { get; }

        /// <summary>
        /// The byte length of the message
        /// </summary>
        long MessageByteLength { get; }

        /// <summary>
        /// The format of the body
        /// </summary>
        BodyContentType BodyFormat { get; }

        /// <summary>
        /// The message Importance
        /// </summary>
        MailImportance Importance { get; }

        /// <summary>
        /// The Sensitivity
        /// </summary>
        MailSensitivity Sensitivity { get; }

        /// <summary>
        /// Display names for attachments
        /// </summary>
        IEnumerable<string> AttachmentDisplayNames { get; }

        /// <summary>
        /// Recipients of the mail (Cc)
        /// </summary>
        IEnumerable<string> CCAddresses { get; }

        /// <summary>
        /// Names of the recipients (Cc)
        /// </summary>
        IEnumerable<string> CCDisplayNames { get; }

        /// <summary>
        /// The addresses to be replied to
        /// </summary>
        IEnumerable<string> ReplyToAddresses { get; }

        /// <summary>
        /// The names to be replied to
        /// </summary>
        IEnumerable<string> ReplyToDisplayNames { get; }

        /// <summary>
        /// The recipients of the message (To)
        /// </summary>
        IEnumerable<string> ToAddresses { get; }

        /// <summary>
        /// The names of the recipients (To)
        /// </summary>
        IEnumerable<string> ToDisplayNames { get; }

        /// <summary>
        /// Headers for the mail
        /// </summary>
        IEnumerable<string> Headers { get; }

        /// <summary>
        /// The attachments
        /// </summary>
        IEnumerable<IAttachmentMetadata> Attachments { get; }

        /// <summary>
        /// Specific header information
        /// </summary>
        /// <param name="arugment"></param>
        /// <returns></returns>
        string GetHeaderValue(string arugment);

        /// <summary>
        /// Write HTML body to a passed in stream
        /// </summary>
        /// <param name="stream"></param>
        void WriteHtml(Stream stream);
    }
}
