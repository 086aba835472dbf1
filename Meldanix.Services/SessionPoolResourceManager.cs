/*
 * Tells a generic pool how to make and release sessions: each Create connects a new Session using
 * a clone of the stored authentication properties, and Destroy disposes the session.
 */
using Meldanix.Core;
using Meldanix.Logging;

namespace Meldanix.Services
{
  public class SessionPoolResourceManager : PoolResourceManager<Session>
  {
    private AuthenticationProperties _authProps;

    public SessionPoolResourceManager(AuthenticationProperties createParams)
    {
      _authProps = createParams;
    }

    private AuthenticationProperties getAuthenticationProperties()
    {
      // Each connect gets its own copy from Clone, leaving _authProps as the template.
      return (AuthenticationProperties)_authProps.Clone();
    }

    #region IPoolResourceManager<Session> Members

    public override Session Create()
    {
      // Create the session
      return Session.Connect(getAuthenticationProperties());
    }

    public override void Destroy(Session pooledObject)
    {
      pooledObject.Dispose();
    }

    #endregion IPoolResourceManager<Session> Members
  }
}
