using Meldanix.Core;

using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{

    ///<summary>One or more required approval groups did not exist.</summary>
    public class KTNoApprovalGroupException : KTUnknownException
    {
        /// <summary>
        /// One above KTDocumentExistsException; keep the codes distinct so callers that switch on
        /// HResult still map each code to one type.
        /// </summary>
        private const int HRESULT = -2147453182;

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTNoApprovalGroupException object.
        ///</summary>
        public KTNoApprovalGroupException()
        {
            // The parent constructor sets its own code first, so this assignment must come after
            // it to take effect.
            HResult = HRESULT;
        }

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTNoApprovalGroupException object. 
        ///</summary>
        ///<param name="message">The message returned from the REST service.</param>
        public KTNoApprovalGroupException(string message) : base(message)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTNoApprovalGroupException object.
        /// </summary>
        /// <param name="info">A SerializationInfo object.</param>
        /// <param name="context">A StreamingContext object.</param>
        public KTNoApprovalGroupException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Deserialized instances also get this type's code, overriding whatever the stream
            // carried.
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTNoApprovalGroupException object.
        /// </summary>
        /// <param name="message">A custom message.</param>
        /// <param name="innerException">An inner exception being passed in to be handled.</param>
        public KTNoApprovalGroupException(string message, Exception innerException) : base(message, innerException)
        {
            HResult = HRESULT;
        }

    }
}
