/*
 * Pooled authenticators hand out disposable holders that yield a Core session for given
 * authentication properties.
 */
using Meldanix.Core;

namespace Meldanix.Epic.Authentication
{
    internal interface IPooledAuthenticator
    {
        IPooledSession GetPooledSession(AuthenticationProperties authProps);
    }

    internal interface IPooledSession : System.IDisposable
    {
        Session Get();
    }
}
