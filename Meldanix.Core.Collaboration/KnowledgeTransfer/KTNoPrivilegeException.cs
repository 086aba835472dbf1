using Meldanix.Core;

using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{

    ///<summary>The user does not have privilege to access.</summary>
    public class KTNoPrivilegeException : KTUnknownException
    {
        /// <summary>
        /// Distinct code for privilege failures; keep it unique within the series so HResult checks
        /// stay unambiguous.
        /// </summary>
        private const int HRESULT = -2147453181;

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTNoPrivilegeException object.
        ///</summary>
        public KTNoPrivilegeException()
        {
            // Overrides the code the KTUnknownException constructor assigned, which runs before
            // this body.
            HResult = HRESULT;
        }

        ///<summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTNoPrivilegeException object. 
        ///</summary>
        ///<param name="message">The message returned from the REST service.</param>
        public KTNoPrivilegeException(string message) : base(message)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTNoPrivilegeException object.
        /// </summary>
        /// <param name="info">A SerializationInfo object.</param>
        /// <param name="context">A StreamingContext object.</param>
        public KTNoPrivilegeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Reapplied after the base deserialization constructor so the restored object reports
            // this type's code.
            HResult = HRESULT;
        }

        /// <summary>
        /// Creates an instance of Meldanix.Core.Collaboration.KnowledgeTransfer.KTNoPrivilegeException object.
        /// </summary>
        /// <param name="message">A custom message.</param>
        /// <param name="innerException">An inner exception being passed in to be handled.</param>
        public KTNoPrivilegeException(string message, Exception innerException) : base(message, innerException)
        {
            HResult = HRESULT;
        }

    }
}
