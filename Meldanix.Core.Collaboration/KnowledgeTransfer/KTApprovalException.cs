using Meldanix.Core;

using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    /// <summary>
    /// Used for Exceptions related to Approvals
    /// </summary>
    public class KTApprovalException : KTUnknownException
    {

        /// <summary>
        /// Approval errors use their own code within the series; changing it changes what callers
        /// matching on HResult see.
        /// </summary>
        private const int HRESULT = -2147453180;

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTApprovalException object.
        ///</summary>
        public KTApprovalException()
        {
            // The base constructor runs first and sets its own code, so this assignment is what
            // makes the approval code stick.
            HResult = HRESULT;
        }

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTApprovalException object. 
        ///</summary>
        ///<param name="message">The message returned from the REST service.</param>
        public KTApprovalException(string message) : base(message)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTApprovalException object.
        /// </summary>
        /// <param name="info">A SerializationInfo object.</param>
        /// <param name="context">A StreamingContext object.</param>
        public KTApprovalException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Deserialization goes through the base, so the code is set again here to keep this
            // type's value.
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTApprovalException object.
        /// </summary>
        /// <param name="message">A custom message.</param>
        /// <param name="innerException">An inner exception being passed in to be handled.</param>
        public KTApprovalException(string message, Exception innerException) : base(message, innerException)
        {
            HResult = HRESULT;
        }
    }
}
