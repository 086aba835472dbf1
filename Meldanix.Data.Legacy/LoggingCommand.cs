/*
 * Runs a DbCommand while a log context built from the given SQL text is open, and disposes that
 * context as each execute call returns.
 */
using System.Data;
using System.Data.Common;

namespace Meldanix.Data.Legacy
{
    internal class LoggingCommand : ILoggableCommand
    {

        private DbCommand _dbCommand;
        /// <summary>
        /// Text handed to the log context, which may differ from the command text that actually
        /// runs.
        /// </summary>
        private string _logSql;

        internal LoggingCommand(DbCommand dbCommand, string logSql)
        {
            _dbCommand = dbCommand;
            _logSql = logSql;
        }

        public int ExecuteNonQuery()
        {
            using (Meldanix.Data.Legacy.LogContextFactory.Instance.Create(_logSql))
            {
                return _dbCommand.ExecuteNonQuery();
            }
        }

        public IDataReader ExecuteReader(CommandBehavior cmdBehavior)
        {
            // The context is disposed as soon as the reader is returned, so the reader's rows are
            // read after the context has closed.
            using (Meldanix.Data.Legacy.LogContextFactory.Instance.Create(_logSql))
            {
                return _dbCommand.ExecuteReader(cmdBehavior);
            }
        }

        public object ExecuteScalar()
        {
            using (Meldanix.Data.Legacy.LogContextFactory.Instance.Create(_logSql))
            {
                return _dbCommand.ExecuteScalar();
            }
        }

        public string CommandText
        {
            get { return _dbCommand.CommandText; }
        }
    }
}
