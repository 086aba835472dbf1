using Meldanix.Core;

using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    /// <summary>
    /// Used for generic errors
    /// </summary>
    public class KTUnknownException : System.ApplicationException
    {
        /// <summary>
        /// Base of all the other types here, which each replace this code in their own
        /// constructors; only a direct instance reports it.
        /// </summary>
        private const int HRESULT = -2147453179;

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTUnknownException object.
        ///</summary>
        public KTUnknownException()
        {
            // System.ApplicationException assigns its own default HResult, so this is needed for
            // the generic code to appear.
            HResult = HRESULT;
        }

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTUnknownException object. 
        ///</summary>
        ///<param name="message">The message returned from the REST service.</param>
        public KTUnknownException(string message) : base(message)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTUnknownException object.
        /// </summary>
        /// <param name="info">A SerializationInfo object.</param>
        /// <param name="context">A StreamingContext object.</param>
        public KTUnknownException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Restored objects are forced to the generic code after the framework's
            // deserialization has run.
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTUnknownException object.
        /// </summary>
        /// <param name="message">A custom message.</param>
        /// <param name="innerException">An inner exception being passed in to be handled.</param>
        public KTUnknownException(string message, Exception innerException) : base(message, innerException)
        {
            // The inner exception keeps its own HResult; only this wrapper takes the generic code.
            HResult = HRESULT;
        }
    }
}
