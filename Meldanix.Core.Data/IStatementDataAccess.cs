/*
 * Declares reads of statement recipients, statement types, process classes and statement formats,
 * plus an update of one recipient. Two list reads take a nullable institution ID, so a call may
 * pass no institution. The factory takes only a session.
 */
namespace Meldanix.Core.Data
{
    public interface IStatementDataAccess
    {
        Meldanix.Core.Statement.StatementRecipient GetByID(long id);
        Meldanix.Core.Statement.StatementType GetStatementByID(long id);
        Meldanix.Core.Statement.ProcessClass GetProcessClassByID(long id);
        Meldanix.Core.Statement.ProcessClassList GetAllProccessClasses(long? institutionID);
        Meldanix.Core.Statement.ProcessClassxItList GetAllProccessClassxIts();
        Meldanix.Core.Statement.StmtFormatList GetAllStmtFormats();
        Meldanix.Core.Statement.StatementRecipientList GetAll(long? institutionID);
        void UpdateStatementRecipient(Meldanix.Core.Statement.StatementRecipient statementRecipient);
    }

    public interface IStatementDataAccessFactory
    {
        IStatementDataAccess Create(Session session);
    }
}
