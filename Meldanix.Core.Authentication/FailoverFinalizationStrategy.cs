/*
 * Base class for user finalizers that switch to another finalizer when authentication failed over.
 * FinalizeUser throws InvalidOperationException unless the token carries IdP context data with
 * Authenticated status. Then it either hands the call to a new TFinalizer, when the result is
 * marked FailedOver, or calls the subclass's FinalizeNative.
 */
using System;
using Meldanix.Authentication;
using Meldanix.Core.Security;
using Meldanix.Types;

namespace Meldanix.Core.Authentication
{
    public abstract class FailoverFinalizationStrategy<TFinalizer> : IUserFinalizationStrategy
        where TFinalizer : IUserFinalizationStrategy, new()
    {
        public User FinalizeUser(CoreAccessToken token, UserType type, Session session)
        {
            if (!(token.ContextData is IdPContextData data)) throw new InvalidOperationException("CoreAccessToken data is not IdP data");
            if (data.Result.Status != AuthenticationStatus.Authenticated) throw new InvalidOperationException(
                $"Cannot connect to a session if authentication status is {data.Result.Status}");
            if (data.Result.FailedOver)
            {
                // A fresh finalizer instance is created for each call, so it keeps no state
                // between logins.
                return new TFinalizer().FinalizeUser(token, type, session);
            }

            return FinalizeNative(token, data, type, session);
        }

        protected abstract User FinalizeNative(CoreAccessToken token, IdPContextData data, UserType type, Session session);
    }
}
