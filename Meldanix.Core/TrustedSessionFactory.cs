using Meldanix.Authentication;
using Meldanix.Core.Data;
using FenteLor;
using System;

namespace Meldanix.Core
{
    /// <summary>
    /// A class that generates a <see cref="Session"/>.
    /// </summary>
    public sealed class TrustedSessionFactory
    {

        private readonly string _datasourceName;

        /// <summary>
        /// Instantiates a new TrustedSessionFactory for the specified data source.
        /// </summary>
        /// <param name="datasourceName">The unique data source the created sessions belong to.</param>
        public TrustedSessionFactory(string datasourceName)
        {
            // Sessions are always created for this stored name; the datasourceName passed to
            // CreateTrustedSession selects only the session data access.
            _datasourceName = datasourceName ?? throw new ArgumentNullException(nameof(datasourceName));
        }

        /// <summary>
        /// Instantiates a new instance of <see cref="TrustedSession" /> with specific inputted values.
        /// </summary>
        /// <remarks>
        /// Intended for use in <see cref="Session.GetSessionFromAuthToken(string, ExternalAuthenticationType)" />
        /// </remarks>
        /// <param name="datasourceName">The unique data source </param>
        /// <param name="authtoken">The authToken representing values needed to create a <see cref="TrustedSession"/></param>
        /// <returns>A new instance of <see cref="Session"/> of type <see cref="TrustedSession"/></returns>
        public Session CreateTrustedSession(string datasourceName, authtoken authtoken)
        {
            if (authtoken == null)
                throw new ArgumentNullException(nameof(authtoken));
            if (datasourceName == null)
                throw new ArgumentNullException(nameof(datasourceName));

            // The cast throws an InvalidCastException if the registered data access does not
            // implement ISessionStore.
            var dataAccess = SessionDataAccessRegistry.Instance.GetService().Create(datasourceName);

            // Passes _datasourceName rather than the argument, so the two names can differ without
            // any error.
            return new TrustedSession(_datasourceName, authtoken, (ISessionStore)dataAccess);
        }

        /// <summary>
        /// Instantiates a new instance of <see cref="TrustedSession" /> with specific inputted values.
        /// </summary>
        /// <remarks>
        /// Intended for use in <see cref="Session.GetSessionFromAuthToken(string, ExternalAuthenticationType)" />
        /// Empowers usage of this method call by invoking internal constructors on TrustedSession and User
        /// </remarks>
        /// <param name="datasourceName">The unique data source </param>
        /// <param name="sessionID">The session ID</param>
        /// <param name="authtokenID">The auth token value</param>
        /// <param name="usernum">The unique user ID</param>
        /// <returns>A new instance of <see cref="Session"/> of type <see cref="TrustedSession"/></returns>
        public Session CreateTrustedSession(string datasourceName, long sessionID, string authtokenID, long usernum)
        {
            if (datasourceName == null)
                throw new ArgumentNullException(nameof(datasourceName));
            if (authtokenID == null)
                throw new ArgumentNullException(nameof(authtokenID));


            var dataAccess = SessionDataAccessRegistry.Instance.GetService().Create(datasourceName);

            // Zero or negative sessionID and usernum, and a blank authtokenID, are rejected by the
            // TrustedSession guards with argument exceptions.
            return new TrustedSession(_datasourceName, sessionID, authtokenID, usernum, (ISessionStore)dataAccess);
        }

    }
}
