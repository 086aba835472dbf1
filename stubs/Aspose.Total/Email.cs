// Stand-in for Aspose.Email's MHTML save options: which parts to write and the header templates by name;
// and for its mail message (the addresses, subject, bodies, priority, headers, attachments and linked
// resources a caller sets, an attachment's or linked resource's content type, saving and disposing its content) and its load and save options. No message can be read or written here: the
// stand-in does no conversion, and those calls throw.
using System;
using System.Collections.Generic;
using System.IO;

namespace Aspose.Email
{
    [Flags]
    public enum MhtFormatOptions
    {
        None = 0,
        WriteHeader = 1
    }

    public class MhtSaveOptions
    {
        public MhtFormatOptions MhtFormatOptions { get; set; }

        /// <summary>
        /// The header line templates, by header name; a name that has none throws on read.
        /// </summary>
        public IDictionary<string, string> FormatTemplates { get; } = new Dictionary<string, string>
        {
            { "Subject", "Subject: {0}" },
            { "To", "To: {0}" },
            { "Cc", "Cc: {0}" },
            { "Bcc", "Bcc: {0}" },
            { "From", "From: {0}" },
            { "Sent", "Sent: {0}" },
            { "DateTime", "{0}" }
        };
    }

    public abstract class LoadOptions
    {
    }

    public class EmlLoadOptions : LoadOptions
    {
    }

    public class MsgLoadOptions : LoadOptions
    {
    }

    public enum MailPriority
    {
        Normal = 0,
        Low = 1,
        High = 2
    }

    public partial class MailAddress
    {
        public MailAddress(string address)
        {
            if (address == null)
            {
                throw new ArgumentNullException(nameof(address));
            }
            // The same check as System.Net.Mail: an address that does not parse throws FormatException.
            var parsed = new System.Net.Mail.MailAddress(address);
            OriginalAddressString = address;
            Address = parsed.Address;
            DisplayName = parsed.DisplayName;
        }

        public string Address { get; }

        public override string ToString()
        {
            return Address;
        }
    }

    public partial class MailAddressCollection : List<MailAddress>
    {
        public void Add(string address)
        {
            Add(new MailAddress(address));
        }
    }

    public class HeaderCollection : System.Collections.Specialized.NameValueCollection
    {
    }

    public class Attachment
    {
        public Attachment(Stream contentStream, string name, string mediaType)
        {
            ContentStream = contentStream;
            Name = name;
            MediaType = mediaType;
            ContentType = new System.Net.Mime.ContentType(mediaType ?? "application/octet-stream") { Name = name };
        }

        public Attachment(string fileName)
            : this(File.OpenRead(fileName), Path.GetFileName(fileName), null)
        {
        }

        public Stream ContentStream { get; }

        public string Name { get; set; }

        public string MediaType { get; }

        public System.Net.Mime.ContentType ContentType { get; }

        /// <summary>Writes the content to the stream, from its start where it can seek.</summary>
        public void Save(Stream stream)
        {
            SaveContent(ContentStream, stream);
        }

        public void Dispose()
        {
            ContentStream.Dispose();
        }

        internal static void SaveContent(Stream content, Stream stream)
        {
            if (content.CanSeek)
            {
                content.Position = 0;
            }
            content.CopyTo(stream);
        }
    }

    public class AttachmentCollection : List<Attachment>
    {
    }

    public class LinkedResource
    {
        public LinkedResource(Stream contentStream, string mediaType)
        {
            ContentStream = contentStream;
            MediaType = mediaType;
            ContentType = new System.Net.Mime.ContentType(mediaType ?? "application/octet-stream");
        }

        public Stream ContentStream { get; }

        public string MediaType { get; }

        public string ContentId { get; set; }

        public System.Net.Mime.ContentType ContentType { get; }

        public void Save(Stream stream)
        {
            Attachment.SaveContent(ContentStream, stream);
        }

        public void Dispose()
        {
            ContentStream.Dispose();
        }
    }

    public class LinkedResourceCollection : List<LinkedResource>
    {
    }

    public abstract partial class SaveOptions
    {
        public static SaveOptions DefaultEml => new EmlSaveOptions();
    }

    public class EmlSaveOptions : SaveOptions
    {
    }

    public partial class MailMessage : IDisposable
    {
        private const string NoConversion = "The Aspose.Email stand-in does no conversion: it cannot read or write a message.";

        public TimeSpan TimeZoneOffset { get; set; }

        public MailAddress From { get; set; }

        public MailAddressCollection To { get; } = new MailAddressCollection();

        public MailAddressCollection CC { get; } = new MailAddressCollection();

        public MailAddressCollection Bcc { get; } = new MailAddressCollection();

        public MailAddressCollection ReplyToList { get; } = new MailAddressCollection();

        public string Subject { get; set; }

        public string Body { get; set; }

        public string HtmlBody { get; set; }

        public bool IsBodyHtml { get; set; }

        public bool IsDraft { get; set; } = true;

        public MailPriority Priority { get; set; }

        public HeaderCollection Headers { get; } = new HeaderCollection();

        public AttachmentCollection Attachments { get; } = new AttachmentCollection();

        public LinkedResourceCollection LinkedResources { get; } = new LinkedResourceCollection();

        public void Save(Stream stream, SaveOptions saveOptions)
        {
            throw new NotSupportedException(NoConversion);
        }

        public static MailMessage Load(Stream stream, LoadOptions loadOptions)
        {
            throw new NotSupportedException(NoConversion);
        }

        public void Save(Stream stream, MhtSaveOptions saveOptions)
        {
            throw new NotSupportedException(NoConversion);
        }

        public void Dispose()
        {
        }
    }
}

namespace Aspose.Email.Mapi
{
    /// <summary>
    /// Holds nothing: ConversionHelpers imports the namespace.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
