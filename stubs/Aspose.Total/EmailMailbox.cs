// Stand-in for the members of Aspose.Email's mail message, address and attachment that the mailbox
// importer reads: the sender's display name, the date, message ID and reverse path, a single address
// taken as a collection, the content types of attachments and linked resources, and an attachment's
// content saved to a stream. Loading a message still throws: the stand-in reads no mail.
using System;
using System.IO;
using System.Net.Mime;

namespace Aspose.Email
{
    public partial class MailAddress
    {
        public string DisplayName { get; }
    }

    public partial class MailAddressCollection
    {
        public static implicit operator MailAddressCollection(MailAddress address)
        {
            MailAddressCollection addresses = new MailAddressCollection();
            if (address != null)
            {
                addresses.Add(address);
            }
            return addresses;
        }
    }

    public partial class Attachment
    {
        public ContentType ContentType => new ContentType(MediaType ?? MediaTypeNames.Application.Octet) { Name = Name };

        public void Save(Stream stream)
        {
            if (ContentStream.CanSeek)
            {
                ContentStream.Position = 0;
            }
            ContentStream.CopyTo(stream);
        }
    }

    public partial class LinkedResource
    {
        public ContentType ContentType => new ContentType(MediaType ?? MediaTypeNames.Application.Octet);
    }

    public partial class MailMessage
    {
        public DateTime Date { get; set; }

        public string MessageId { get; set; }

        public MailAddress ReversePath { get; set; }

        public static MailMessage Load(Stream stream)
        {
            throw new NotSupportedException(NoConversion);
        }
    }
}
