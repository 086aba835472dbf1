using Meldanix.Core.Data;
using Meldanix.Core.Security;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// Constructs the required user parts using <see cref="User.FromID(string,long)"/>.
    /// </summary>
    public class FromUserIdUserFinalization : CoreAuthnResultUserFinalizer {

        /// <summary>
        /// Constructor.
        /// </summary>
        protected FromUserIdUserFinalization(string className) 
        : base(className, new UserIDMatch(), new NoUserGroupMatch()) {
		}

        /// <summary>
        /// Constructor.
        /// </summary>
		public FromUserIdUserFinalization() : this("Authentication.FromUserIdUserFinalization") {
		}


        #region CoreAuthnResultUserFinalizer Protected Methods

        /// <summary>
		/// <inheritdoc />
		/// </summary>
		public override User FinalizeUser(IdPToken token, CoreAuthnResult result, UserType type, Session session) {
            // Skips matching, group sync and attribute refresh entirely. The user comes only from
            // the id in the result, and deleted users are not filtered here, unlike UserIDMatch.
            return User.FromID(session.DataSourceName, result.OnBaseUserId);
		}

        #endregion
    }
}
