/*
 * Turns DocuSign web-service recipients into plain objects, one per recipient, kept in a typed
 * list.
 */
using System.Collections.Generic;
using System.Linq;

using DocuSignService.DocuSignWS;

namespace Meldanix.Core.HostedSigning.Models
{
    public class EnvelopeRecipientGeneric
    {
        public string RoleName { get; set; }
        public string UserName { get; set; }
        public string ID { get; set; }
        public string Email { get; set; }
        public string RecipientID { get; set; }
        public string AccessCode { get; set; }
        public int RoutingOrder { get; set; }
        public long Type { get; set; }

        public string SignerName { get; set; }
        /// <summary>
        /// Neither SignerName nor RoutingOrderSpecified is set by the Recipient constructor, so
        /// they stay null and false.
        /// </summary>
        public bool RoutingOrderSpecified { get; set; }

        public EnvelopeRecipientGeneric()
        { }

        /// <summary>
        /// ID and RecipientID both receive recipient.ID; Type is the recipient type cast to its
        /// numeric value.
        /// </summary>
        public EnvelopeRecipientGeneric(Recipient recipient) 
        {
            this.RoleName = recipient.RoleName;
            this.UserName = recipient.UserName;
            this.Email = recipient.Email;
            this.RecipientID = recipient.ID;
            this.AccessCode = recipient.AccessCode;
            this.RoutingOrder = recipient.RoutingOrder;
            this.ID = recipient.ID;
            this.Type = (long)recipient.Type;
        }
    }

    public class EnvelopeRecipientGenericList : List<EnvelopeRecipientGeneric>
    {
        public EnvelopeRecipientGenericList() { }

        public EnvelopeRecipientGenericList(Recipient[] recipients)
        {
            // A null array throws from ToList; an empty one gives an empty list, and the order
            // follows the array.
            foreach (Recipient recipient in recipients.ToList())
            {
                this.Add(new EnvelopeRecipientGeneric(recipient));
            }
        }
    }
}
