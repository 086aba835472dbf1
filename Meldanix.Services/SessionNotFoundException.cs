/*
 * Exception for a missing session, always tagged with the SessionNotFound service error code.
 */
using System.Security.Permissions;
using Meldanix.Types;

namespace Meldanix.Services
{
  public class SessionNotFoundException : MeldanixException
  {
    public SessionNotFoundException(string msg)
      : base (msg, ServiceError.SessionNotFound)
    {
    }
  }
}
