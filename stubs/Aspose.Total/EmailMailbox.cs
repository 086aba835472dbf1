// Stand-in for the members of Aspose.Email's mail message and address that the mailbox importer reads:
// the sender's display name, the date, message ID and reverse path, and a single address taken as a
// collection. Loading a message still throws: the stand-in reads no mail.
using System;
using System.IO;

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
