namespace Meldanix.Services.Client
{
    using Meldanix.Types;
    using System;

    /// <summary>
    /// This class is returned when the LoginFailureType is <see cref="Meldanix.Types.ServiceErrorType.InvalidPassword"/>.
    /// </summary>
    public class LoginFailureException : Exception
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public LoginFailureException()
        {
        }

        /// <summary>
        /// Constructor to initialize this class.
        /// </summary>
        /// <param name="message"></param>
        public LoginFailureException(string message) : base(message)
        {
        }
    }
}
