using Meldanix.Core;

using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{

    ///<summary>The document already exists.</summary>
    public class KTDocumentExistsException : KTUnknownException
    {

        /// <summary>
        /// Every exception type in this namespace carries its own HRESULT; the seven values run
        /// consecutively from -2147453183 to -2147453177, so callers can tell them apart by code
        /// alone.
        /// </summary>
        private const int HRESULT = -2147453183;

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTDocumentExistsException object.
        ///</summary>
        public KTDocumentExistsException()
        {
            // Set in every constructor because the base constructor has already assigned the
            // parent's code; without this the instance would report the parent's HRESULT.
            HResult = HRESULT;
        }

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTDocumentExistsException object. 
        ///</summary>
        ///<param name="message">The message returned from the REST service.</param>
        public KTDocumentExistsException(string message) : base(message)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTDocumentExistsException object.
        /// </summary>
        /// <param name="info">A SerializationInfo object.</param>
        /// <param name="context">A StreamingContext object.</param>
        public KTDocumentExistsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Reassigned after deserialization so the code matches this type even if the
            // serialized data held another value.
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTDocumentExistsException object.
        /// </summary>
        /// <param name="message">A custom message.</param>
        /// <param name="innerException">An inner exception being passed in to be handled.</param>
        public KTDocumentExistsException(string message, Exception innerException) : base(message, innerException)
        {
            HResult = HRESULT;
        }

    }
}
