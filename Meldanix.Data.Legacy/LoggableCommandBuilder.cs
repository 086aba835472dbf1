/*
 * Gathers a connection, transaction, parameters, command text and logging choice for a given
 * DbCommand, then Build copies each value that was set onto that command and wraps it in an
 * ILoggableCommand. Values left unset keep whatever the command already holds. When logging is
 * kept, the logged text is the SetLogSql value if one was given, otherwise the command's text as
 * it stands after the copy.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Meldanix.Data.Legacy
{
    internal class LoggableCommandBuilder
    {
        private DbCommand _dbCommand;
        private string _logSql;

        private DbConnection _connection;
        private DbTransaction _transaction;
        /// <summary>
        /// Created on the first AddParameter call, so it stays null, and ParameterCount reports 0,
        /// until a parameter is added.
        /// </summary>
        private List<DbParameter> _parameters;
        private string _commandText;
        private bool _skipLogging = false;

        internal int ParameterCount => _parameters == null ? 0 : _parameters.Count;

        internal LoggableCommandBuilder(DbCommand dbCommand)
        {
            _dbCommand = dbCommand;
        }

        internal LoggableCommandBuilder AddParameter(DbParameter parameter)
        {
            if (_parameters == null)
            {
                _parameters = new List<DbParameter>();
            }

            _parameters.Add(parameter);
            return this;
        }

        internal void SetConnection(DbConnection dbConnection)
        {
            _connection = dbConnection;
        }

        internal void SetTransaction(DbTransaction transaction)
        {
            _transaction = transaction;
        }

        internal LoggableCommandBuilder SetCommandText(string commandText)
        {
            _commandText = commandText;
            return this;
        }

        internal LoggableCommandBuilder SetLogSql(string sqlString)
        {
            _logSql = sqlString;
            return this;
        }

        internal LoggableCommandBuilder DoNotLog()
        {
            _skipLogging = true;
            return this;
        }

        internal ILoggableCommand Build()
        {
            #region Database setup

            if (_connection != null)
            {
                _dbCommand.Connection = _connection;
            }

            if (_transaction != null)
            {
                _dbCommand.Transaction = _transaction;
            }

            if (_parameters != null)
            {
                foreach (DbParameter parameter in _parameters)
                {
                    // Added to the command's existing parameter collection in the order they were
                    // given; nothing already in the collection is removed.
                    _dbCommand.Parameters.Add(parameter);
                }
            }

            if (_commandText != null)
            {
                _dbCommand.CommandText = _commandText;
            }
            #endregion

            if (_skipLogging)
            {
                return new NoLoggingCommand(_dbCommand);
            }
            else
            {

                // Read after CommandText has been applied above, so with no log SQL set the logged
                // text matches the text that will run.
                string sqlString = _logSql != null ? _logSql : _dbCommand.CommandText;

                return new LoggingCommand(_dbCommand, sqlString);
            }
        }

    }
}
