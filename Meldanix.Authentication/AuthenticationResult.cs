namespace Meldanix.Authentication
{
    using System;
    using Meldanix.Authentication.Interfaces;

    /// <summary>
    /// This class is the concrete implementation of the IAuthenticationResult interface
    /// and is intended to be returned from all the various Provider-derived classes
    /// that a Provider may be created from.  At a bare minimum, if the authentication 
    /// fails we create a AuthenticationResult with the requisite Exception and status of 
    /// Failure to send back to the caller.
    /// And, of course, if success, we provided a username along with status and method.
    /// </summary>
    public class AuthenticationResult : IAuthenticationResult
    {
        /// <summary>
        /// Status and Method are fixed when the result is built. The other members are filled in
        /// afterwards, and on failure only Exception may be set.
        /// </summary>
        public AuthenticationStatus Status { get; private set; }

        public AuthenticationMethod Method { get; private set; }

        public string IdPToken { get; set; }

        public long UserId { get; set; }

        public string UserName { get; set; }

        public Exception Exception { get; set; }

        /// <summary>
        /// Both status and method are required, so even a failed attempt reports which method was
        /// tried.
        /// </summary>
        public AuthenticationResult(AuthenticationStatus status, AuthenticationMethod method)
        {
            this.Status = status;
            this.Method = method;
        }
    }
}
