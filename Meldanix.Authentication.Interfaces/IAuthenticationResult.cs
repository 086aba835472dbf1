/*
 * The outcome of a login call: status, method, identity provider token, numeric user id, user
 * name, and any exception.
 */
namespace Meldanix.Authentication.Interfaces
{
    using System;

    public interface IAuthenticationResult
    {
        AuthenticationStatus Status { get; }
        AuthenticationMethod Method { get; }
        string IdPToken { get; }
        long UserId { get; }
        string UserName { get; }
        Exception Exception { get; }
    }
}
