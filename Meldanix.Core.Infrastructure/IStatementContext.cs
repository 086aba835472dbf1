/*
 * Declares read lookups for statement recipients, statement types, process classes, formats and
 * recipient distribution links, plus one update for a statement recipient.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IStatementContext
    {
        stmtrecipient GetStmtRecipientByIDQuery(long id);

        IEnumerable<recipientxdist> GetRecipientxDistByIDQuery(long id);

        statementtype GetStatementByIDQuery(long id);

        processclass GetProcessClassByIDQuery(long id);

        /// <summary>
        /// institutionID is a nullable long, so null is a legal argument here and in
        /// GetAllStmtRecipientByInstitutionQuery.
        /// </summary>
        IEnumerable<processclass> GetAllProccessClassesByInstitutionQuery(long? institutionID);

        IEnumerable<processclass> GetAllProccessClassesQuery();

        IEnumerable<processclassxit> GetAllProccessClassxItsQuery();

        IEnumerable<stmtformat> GetAllStmtFormatsQuery();

        IEnumerable<stmtrecipient> GetAllStmtRecipientByInstitutionQuery(long? institutionID);

        IEnumerable<stmtrecipient> GetAllStmtRecipientQuery();

        IEnumerable<recipientxdist> GetAllRecipientxDistQuery();

        long UpdateStatementRecipientQuery(stmtrecipient statementRecipient);
    }
}
