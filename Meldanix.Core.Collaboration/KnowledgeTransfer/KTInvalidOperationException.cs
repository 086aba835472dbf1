using Meldanix.Core;

using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    /// <summary>
    /// Used for Exceptions related to invalid or illegal operations
    /// </summary>
    public class KTInvalidOperationException : KTUnknownException
    {

        /// <summary>
        /// Invalid-operation code in the same consecutive series; keep it distinct from its
        /// neighbours.
        /// </summary>
        private const int HRESULT = -2147453178;

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTInvalidOperationException object.
        ///</summary>
        public KTInvalidOperationException()
        {
            // Runs after the KTUnknownException constructor, so it replaces the generic code with
            // this one.
            HResult = HRESULT;
        }

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTInvalidOperationException object. 
        ///</summary>
        ///<param name="message">The message returned from the REST service.</param>
        public KTInvalidOperationException(string message) : base(message)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTInvalidOperationException object.
        /// </summary>
        /// <param name="info">A SerializationInfo object.</param>
        /// <param name="context">A StreamingContext object.</param>
        public KTInvalidOperationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Set after base deserialization so the restored instance reports the
            // invalid-operation code.
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTInvalidOperationException object.
        /// </summary>
        /// <param name="message">A custom message.</param>
        /// <param name="innerException">An inner exception being passed in to be handled.</param>
        public KTInvalidOperationException(string message, Exception innerException) : base(message, innerException)
        {
            // Only the outer exception gets this code; the wrapped one keeps its own.
            HResult = HRESULT;
        }

    }
}
