/*
 * Authenticates by returning the session given to the constructor and ignores any extra arguments.
 * Close does nothing.
 */
using Meldanix.Core;
using Meldanix.Types;
using System;

namespace Meldanix.WorkView.Core.Providers
{
    public class WorkViewAuthenticator : IAuthenticator
    {
        private readonly Session _session;

        public WorkViewAuthenticator(Session session)
        {
            _session = session;
        }

        public object Authenticate()
        {
            // Type.EmptyTypes is a zero-length Type array, and array covariance lets it be
            // assigned to object[].
            object[] extra = Type.EmptyTypes;
            return Authenticate(extra);
        }

        public object Authenticate(params object[] extra)
        {
            return _session;
        }

        public void Close()
        {
        }
    }
}
