using DocuSignService.DocuSignWS;

namespace Meldanix.Core.HostedSigning.Models
{
    /// <summary>
    /// Generic Representation of an Envelope - can be converted to an Envelope at any point when actually preparing to send the Envelope.
    /// </summary>
	public class EnvelopeGeneric
	{
        /// <summary>
        /// Gets and/or Sets the EnvelopeRecipientGenericList maintained by this EnvelopeGeneric instance
        /// </summary>
        public EnvelopeRecipientGenericList Recipients { get; set; }
        /// <summary>
        /// Gets and/or Sets the DocumentGenericList maintained by this EnvelopeGeneric instance
        /// </summary>
        public DocumentGenericList Documents { get; set; }


        /// <summary>
        /// Converts a list of DocuSignWS Recipient objects and a list DocuSignWS Document objects to an EnvelopeGeneric object
        /// </summary>
        /// <param name="recipients">A list of DocuSignWS Recipient objects to convert to EnvelopeRecipientGenerics</param>
        /// <param name="documents">The list of DocuSignWS Document objects to convert to DocumentGenerics</param>
        public EnvelopeGeneric(DocuSignService.DocuSignWS.Recipient[] recipients, DocuSignService.DocuSignWS.Document[] documents)
        {
            // Both lists are built at once, so both arrays have to be non-null.
            Recipients = new EnvelopeRecipientGenericList(recipients);
            Documents = new DocumentGenericList(documents);
        }

        /// <summary>
        /// Constructors a new EnvelopeGeneric given an EnvelopeRecipientGenericList and a DocumentGenericList -- Used to convert to DocuSign Objects
        /// </summary>
        /// <param name="recipients">A generic list of Envelope Recipient Generics</param>
        /// <param name="documents">A generic list of Document Generics</param>
        public EnvelopeGeneric(EnvelopeRecipientGenericList recipients, DocumentGenericList documents)
        {
            // Stores the given lists without copying them, so later changes through either
            // reference show up in both.
            Recipients = recipients;
            Documents = documents;
        }

	}
}
