/*
 * Finalizes a user by ID through the base class, then attaches a financial OEM user of type
 * TOemUser built for the session's datasource.
 */
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Core.Security;
using Meldanix.Oem;

namespace Meldanix.Core.Authentication
{
    public class FinancialOemUserFinalization<TOemUser> : FromUserIdUserFinalization
    where TOemUser : FinancialOemUser, new()
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        public FinancialOemUserFinalization()
            : base("Authentication.FinancialOemUserFinalization")
        {
        }

        /// <summary>
        ///     <inheritdoc />
        /// </summary>
        public override User FinalizeUser(IdPToken token, CoreAuthnResult result, UserType type, Session session)
        {
            var user = base.FinalizeUser(token, result, type, session);
            // Unlike the default OEM finalizer, this builds the OEM user from the result's
            // MiscDetails as well as the datasource name.
            var oemUser = FinancialOemUser.Create<TOemUser>(result.MiscDetails, session.DataSourceName);
            user.OemUser = oemUser;
            return user;
        }
    }
}
