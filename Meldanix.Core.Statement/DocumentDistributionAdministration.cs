/*
 * Guards reading and updating statement recipients. Each public method rejects a null session,
 * then requires the user to hold Customer Information or Manage Document Distribution rights or be
 * a super user, and only then touches StatementRecipient. When the system has a defined
 * institution level, non-super users are also confined to recipients of their own institution,
 * both when listing recipients and when loading or saving one.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Statement
{
    public static class DocumentDistributionAdministration
    {
        public static StatementRecipient GetStatementRecipientByID(Session session, long id)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            verifyStatementRights(session);

            // The rights check runs before the load, and the institution check runs after it,
            // because the recipient's institution is only known once the row is read.
            StatementRecipient retVal = StatementRecipient.GetByID(session, id);

            verifyStatementInstitution(session, retVal);

            return retVal;
        }
        public static IEnumerable<StatementRecipient> GetAllStatementRecipients(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            verifyStatementRights(session);

            long? restrictResultsToInstitutionID = null;
            // Example: on an institutional system, a non-super user of institution 7 gets only the
            // recipients of institution 7. Super users, and any user when the institution level is
            // Undefined, pass null and get all recipients.
            if (IsSystemInstitutional(session) && !session.User.IsSuperUser)
            {
                restrictResultsToInstitutionID = session.User.InstitutionID;
            }

            return StatementRecipient.GetAll(session, restrictResultsToInstitutionID);
        }
        public static void UpdateRecipient(Session session, StatementRecipient statementRecipient)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(statementRecipient, "statementRecipient");

            verifyStatementRights(session);
            // Checks the institution on the object as passed in and on the stored row, so the
            // caller can neither move a recipient into nor out of another institution.
            verifyStatementInstitution(session, statementRecipient);
            StatementRecipient storedRecipient = StatementRecipient.GetByID(session, statementRecipient.ID);
            // With no stored row there is no prior institution to check, so only the incoming
            // object's institution has been tested.
            if (storedRecipient != null)
            {
                verifyStatementInstitution(session, storedRecipient);
            }

            statementRecipient.Save(session);
        }

        static private bool IsSystemInstitutional(Session session)
        {
            // Any level other than Undefined counts as institutional, and the level is read for
            // the session's data source name.
            if (SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel != InstitutionLevel.Undefined)
            {
                return true;
            }
            return false;
        }

        static void verifyStatementRights(Session session)
        {
            // Any one of the three grants is enough, and the exception is thrown only when all
            // three are missing.
            if (!User.AccessPermissions(session, ClientPrivilege.CustomerInformation) &&
                !User.AccessPermissions(session, ClientPrivilege.ManageDocumentDistribution) &&
                !session.User.IsSuperUser)
            {
                StringBuilder builder = new StringBuilder(300);

                builder.Append("UserID: '");
                builder.Append(session.User.ID.ToString());
                builder.Append("', Does not have access to view/update Statement Distribution Reciepients.  ");
                builder.Append("In order to view/update Statement Distribution Recipients, the administering user ");
                builder.Append("must have 'Customer Information' privileges, 'Document Distribution' privileges, be ");
                builder.Append("the manager, be the administrator or be an institutional super user.");

                throw new Meldanix.Core.SessionDoesNotHaveRightsException(builder.ToString());
            }
        }

        static void verifyStatementInstitution(Session session, StatementRecipient statementRecipient)
        {
            if (IsSystemInstitutional(session) &&
                !session.User.IsSuperUser &&
                statementRecipient.InstitutionID != session.User.InstitutionID)
            {
                throw new SessionDoesNotHaveRightsException("UserID: '" + session.User.ID.ToString() + "', only has access to view/update Statement Distribution Reciepients in their Institution.");
            }
        }
    }
}
