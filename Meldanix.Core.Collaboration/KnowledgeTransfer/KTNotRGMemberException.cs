using Meldanix.Core;

using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{

    /// <summary>
    /// Used for generic exceptions related to Reading Documents Approvals
    /// </summary>
    public class KTNotRGMemberException : KTUnknownException
    {

        /// <summary>
        /// The last code in the series; a new type would take a value that no other type uses.
        /// </summary>
        private const int HRESULT = -2147453177;

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTNotRGMemberException object.
        ///</summary>
        public KTNotRGMemberException()
        {
            // Overrides the generic code set by the base constructor, which runs first.
            HResult = HRESULT;
        }

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTNotRGMemberException object. 
        ///</summary>
        ///<param name="message">The message returned from the REST service.</param>
        public KTNotRGMemberException(string message) : base(message)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTNotRGMemberException object.
        /// </summary>
        /// <param name="info">A SerializationInfo object.</param>
        /// <param name="context">A StreamingContext object.</param>
        public KTNotRGMemberException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Reapplied after deserialization so the object keeps this type's code.
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTNotRGMemberException object.
        /// </summary>
        /// <param name="message">A custom message.</param>
        /// <param name="innerException">An inner exception being passed in to be handled.</param>
        public KTNotRGMemberException(string message, Exception innerException) : base(message, innerException)
        {
            // The inner exception is kept as passed; only this wrapper's HResult is set.
            HResult = HRESULT;
        }

    }
}
