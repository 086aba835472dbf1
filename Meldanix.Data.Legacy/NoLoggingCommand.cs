/*
 * Offers the same execute calls as LoggingCommand but passes each straight to the wrapped
 * DbCommand with no log context; the builder returns it when DoNotLog was called.
 */
using System.Data;
using System.Data.Common;

namespace Meldanix.Data.Legacy
{
    internal class NoLoggingCommand : ILoggableCommand

    {
        private DbCommand _dbCommand;

        internal NoLoggingCommand(DbCommand dbCommand)
        {
            _dbCommand = dbCommand;
        }

        public int ExecuteNonQuery()
        {
            return _dbCommand.ExecuteNonQuery();
        }

        public IDataReader ExecuteReader(CommandBehavior cmdBehavior)
        {
            return _dbCommand.ExecuteReader(cmdBehavior);
        }

        public object ExecuteScalar()
        {
            return _dbCommand.ExecuteScalar();
        }

        public string CommandText
        {
            // Reads through to the command, so later changes to its text show here.
            get { return _dbCommand.CommandText; }
        }
    }
}
