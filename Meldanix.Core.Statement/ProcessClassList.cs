/*
 * Loads every process class through a data-access object built for the session, passing the
 * optional institution filter straight through. GetAll adds no rights checks of its own.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Meldanix.Core.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Statement
{
    public class ProcessClassList : DataObjectList<ProcessClass>
    {
        internal static ProcessClassList GetAll(Session session, long? institutionID)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            IStatementDataAccess dataAccess = StatementDataAccessRegistry.Instance.GetService().Create(session);

            return dataAccess.GetAllProccessClasses(institutionID);
        }
    }
}
