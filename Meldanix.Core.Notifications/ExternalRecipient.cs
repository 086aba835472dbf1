/*
 * Holds an email address together with its recipient type, which defaults to To. Both values are
 * set only in the constructor, and an address that the IsNullOrEmpty check flags is rejected with
 * ArgumentNullException.
 */
using Meldanix.Core.Distribution;
using System;

namespace Meldanix.Core.Notifications
{
    public class ExternalRecipient
    {
        private string _address;
        private EmailRecipientType _type;

        public ExternalRecipient(string address) : this(address, EmailRecipientType.To)
        {

        }

        public ExternalRecipient(string address, EmailRecipientType type)
        {
            // The exception message is passed as the parameter name argument, and the same
            // exception type is used for empty addresses as well as null ones.
            if (address.IsNullOrEmpty())
                throw new System.ArgumentNullException("Address is Invalid");

            _address = address;
            _type = type;
        }

        public string Address
        {
            get
            {
                return _address;
            }
        }

        public EmailRecipientType Type
        {
            get
            {
                return _type;
            }
        }
    }
}
