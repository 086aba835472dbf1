// Stand-in for Aspose.Email's MAPI (Outlook .msg) message: its recipients, attachments, bodies,
// headers and properties as the mail metadata reader reads them, the body content type, and the
// conversion options to a MIME message. No message can be read or written here: loading, saving
// and converting throw, as for the stand-in's MailMessage.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace Aspose.Email.Mapi
{
    /// <summary>The content type of a message body.</summary>
    public enum BodyContentType
    {
        PlainText = 0,
        Html = 1,
        Rtf = 2
    }

    /// <summary>The kind of a MAPI recipient (MAPI_TO, MAPI_CC, MAPI_BCC as in the MAPI spec).</summary>
    public enum MapiRecipientType
    {
        MAPI_ORIG = 0,
        MAPI_TO = 1,
        MAPI_CC = 2,
        MAPI_BCC = 3
    }

    /// <summary>The sensitivity of a message (PR_SENSITIVITY values).</summary>
    public enum MapiSensitivity
    {
        None = 0,
        Personal = 1,
        Private = 2,
        CompanyConfidential = 3
    }

    /// <summary>MAPI property tags (the published MAPI tag numbers) the callers read.</summary>
    public static class MapiPropertyTag
    {
        public const long PR_IMPORTANCE = 0x00170003;
        public const long PR_ATTACH_CONTENT_ID = 0x3712001E;
        public const long PR_ATTACH_CONTENT_ID_W = 0x3712001F;
    }

    /// <summary>One MAPI property: its tag and raw value.</summary>
    public class MapiProperty
    {
        public MapiProperty(long tag, object value)
        {
            Tag = tag;
            Value = value;
        }

        public long Tag { get; }

        public object Value { get; }

        public string GetString()
        {
            return Value as string;
        }

        public long GetLong()
        {
            return Convert.ToInt64(Value);
        }
    }

    /// <summary>A message's or attachment's properties by tag; a tag not held reads as null.</summary>
    public class MapiPropertyCollection : Dictionary<long, MapiProperty>
    {
        public new MapiProperty this[long tag]
        {
            get { return TryGetValue(tag, out MapiProperty property) ? property : null; }
            set { base[tag] = value; }
        }
    }

    public class MapiRecipient
    {
        public string DisplayName { get; set; }

        public string EmailAddress { get; set; }

        public MapiRecipientType RecipientType { get; set; }
    }

    public class MapiRecipientCollection : List<MapiRecipient>
    {
    }

    public class MapiAttachment
    {
        public string DisplayName { get; set; }

        public string LongFileName { get; set; }

        public string FileName { get; set; }

        public string Extension { get; set; }

        public string MimeTag { get; set; }

        public MapiPropertyCollection Properties { get; } = new MapiPropertyCollection();

        public void Save(Stream stream)
        {
            throw new NotSupportedException(MapiMessage.NoConversion);
        }
    }

    public class MapiAttachmentCollection : List<MapiAttachment>
    {
    }

    /// <summary>Options for converting a MAPI message to a MIME message.</summary>
    public class MailConversionOptions
    {
        public bool ConvertAsTnef { get; set; }
    }

    public class MapiMessage : IDisposable
    {
        internal const string NoConversion = "The Aspose.Email stand-in does no conversion: it cannot read or write a message.";

        public MapiRecipientCollection Recipients { get; } = new MapiRecipientCollection();

        public MapiAttachmentCollection Attachments { get; } = new MapiAttachmentCollection();

        public MapiPropertyCollection Properties { get; } = new MapiPropertyCollection();

        public NameValueCollection Headers { get; } = new NameValueCollection();

        public string Body { get; set; }

        public string BodyHtml { get; set; }

        public BodyContentType BodyType { get; set; }

        public DateTime ClientSubmitTime { get; set; }

        public string InternetMessageId { get; set; }

        public string SenderSmtpAddress { get; set; }

        public string SenderName { get; set; }

        public MapiSensitivity Sensitivity { get; set; }

        public string Subject { get; set; }

        public static MapiMessage FromStream(Stream stream)
        {
            throw new NotSupportedException(NoConversion);
        }

        public void Save(Stream stream)
        {
            throw new NotSupportedException(NoConversion);
        }

        public MailMessage ToMailMessage(MailConversionOptions options)
        {
            throw new NotSupportedException(NoConversion);
        }

        public void Dispose()
        {
        }
    }
}

namespace Aspose.Email
{
    /// <summary>A MIME message's sensitivity.</summary>
    public enum MailSensitivity
    {
        None = 0,
        Normal = 1,
        Personal = 2,
        Private = 3,
        CompanyConfidential = 4
    }

    public partial class MailMessage
    {
        public MailAddress Sender { get; set; }

        public MailSensitivity Sensitivity { get; set; }

        public Mapi.BodyContentType BodyType { get; set; }

        public void Save(Stream stream)
        {
            throw new NotSupportedException(NoConversion);
        }
    }

    public partial class MailAddress
    {
        /// <summary>The user part of the address, before the "@".</summary>
        public string User
        {
            get
            {
                int at = Address == null ? -1 : Address.IndexOf('@');
                return at < 0 ? Address : Address.Substring(0, at);
            }
        }

        /// <summary>The address string the address was made from.</summary>
        public string OriginalAddressString { get; private set; }
    }

    public abstract partial class SaveOptions
    {
        public static SaveOptions DefaultHtml => new HtmlSaveOptions();

        public static MsgSaveOptions DefaultMsg => new MsgSaveOptions();
    }

    public class MsgSaveOptions : SaveOptions
    {
    }

    public class HtmlSaveOptions : SaveOptions
    {
    }

}
