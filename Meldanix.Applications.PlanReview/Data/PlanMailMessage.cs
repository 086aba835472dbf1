/*
 * Holds the four parts of an outgoing mail message as implicitly serialized element fields, with a
 * copy constructor and a completeness check.
 */
using Meldanix.Localization;
using Meldanix.Types.Emit;
using System;

namespace Meldanix.Applications.PlanReview.Data
{
    [ElementClass(Meldanix.Types.Emit.ElementSerialization.Implicit)]
    public class PlanMailMessage
    {
        public PlanMailMessage() { }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public PlanMailMessage(PlanMailMessage msg)
        {
            Subject = msg.Subject;
            Sender = msg.Sender;
            Body = msg.Body;
            Recipient = msg.Recipient;
        }

        [ElementField]
        public string Subject { get; set; }

        [ElementField]
        public string Body { get; set; }

        [ElementField]
        public string Sender { get; set; }

        [ElementField]
        public string Recipient { get; set; }        

        /// <summary>
        /// Returns true only when subject, body, sender and recipient are all non-null and
        /// non-empty; a string of only spaces still counts as present.
        /// </summary>
        public Boolean IsValid()
        {
            Boolean valid = false;

            if(!String.IsNullOrEmpty(this.Subject) &&
                !String.IsNullOrEmpty(this.Body) &&
                !String.IsNullOrEmpty(this.Sender) &&
                !String.IsNullOrEmpty(this.Recipient))
            {
                valid = true;
            }

            return valid;
        }

    }
}
