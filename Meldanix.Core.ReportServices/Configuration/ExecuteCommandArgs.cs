/*
 * Bundles what one package execution hands to each handler: the session, the data access, a
 * DatabaseContext created for the session's data source, and a fresh ExecuteCommandResult that
 * collects responses and errors.
 */
using Meldanix.Data;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration
{
    internal class ExecuteCommandArgs
    {
        public ExecuteCommandArgs(ISession session, Data.IConfigDataAccessLegacy dataAccess)
        {
            this.Session = session;
            DataAccess = dataAccess;
            Context = new DatabaseContext(session.DataSourceName);
            Result = new ExecuteCommandResult();
        }

        public ISession Session { get; private set; }
        public ExecuteCommandResult Result { get; private set; }
        public Data.IConfigDataAccessLegacy DataAccess { get; private set; }
        public DatabaseContext Context { get; private set; }
        public string DataSourceName { get { return this.Session.DataSourceName; } }
    }
}
