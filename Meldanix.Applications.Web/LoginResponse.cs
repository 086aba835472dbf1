using Meldanix.Authentication;
using System;

namespace Meldanix.Applications.Web
{   
    /// <summary>
    /// A struct that contains the server's response to a login request
    /// </summary>
    [Serializable]
    public struct LoginResponse
    {
        /// <summary>
        /// The specific error message recieved from the server
        /// </summary>
        public string errorMessage;

        /// <summary>
        /// The error status
        /// </summary>
        public AuthenticationStatus errorStatus;

        /// <summary>
        /// Generated script for popups.
        /// </summary>
        public string inlineScript;

        /// <summary>
        /// Unique identifier for this session
        /// </summary>
        public string sessionId;

        /// <summary>
        /// Flags the session as unmanaged, meaning it will have no timeout.
        /// </summary>
        public bool unmanagedSession;

        /// <summary>
        /// Authentication type for this session
        /// </summary>
        public AuthenticationMethod authenticationType;

        /// <summary>
        /// This field has been left in for compatibility with C++ applications like MRA, but should not be used for any managed application
        /// </summary>
        public int timeout;
    }


}
