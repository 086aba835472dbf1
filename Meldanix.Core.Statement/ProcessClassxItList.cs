/*
 * Loads every process class link row in one call, through a statement data access object that the
 * registered statement factory creates for the given session.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix;
using Meldanix.Common;
using Meldanix.Core.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Statement
{
    public class ProcessClassxItList : DataObjectList<ProcessClassxIt>
    {
        /// <summary>
        /// Returns every link row, with no institution filter.
        /// </summary>
        internal static ProcessClassxItList GetAll(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            // A new data access object is built on each call from the registry's factory and bound
            // to this session.
            IStatementDataAccess dataAccess = StatementDataAccessRegistry.Instance.GetService().Create(session);

            return dataAccess.GetAllProccessClassxIts();
        }
    }
}
