using System;

namespace Meldanix.Applications.Web {
    /// <summary>
    /// Login Exception
    /// </summary>
    public class LoginException : ApplicationException {
        /// <summary>
        /// Holds the text meant for the end user, kept apart from the exception message that is
        /// written to logs.
        /// </summary>
        string _userMessage;
        /// <summary>
        /// User Message
        /// </summary>
        public string UserMessage {
            get { return _userMessage; }
            set { _userMessage = value; }
        }

        /// <summary>
        /// LoginException
        /// </summary>
        /// <param name="message"></param>
        /// <param name="userMessage"></param>
        internal LoginException(string message, string userMessage) : base(message) {
            // Message goes to the base exception for logging; userMessage may be null and is
            // stored as given.
            UserMessage = userMessage;
        }

        /// <summary>
        /// LoginException
        /// </summary>
        public LoginException() : base() {
        }
    }
}
