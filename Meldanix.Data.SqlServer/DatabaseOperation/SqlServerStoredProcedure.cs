/*
 * Prepares a SqlCommand to run a named stored procedure with positional values. The first
 * PrepareCommand call asks the server for the procedure's parameters, drops the return value, and
 * caches the rest. Every call then clones the cached parameters, fills them in order from the
 * given values, and adds them to the command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Database;
using Meldanix.Data.Exceptions;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    internal class SqlServerStoredProcedure : StoredProcedure
    {
        private IEnumerable<SqlParameter> _baseParameters;
        private readonly object _queryLock = new object();

        internal SqlServerStoredProcedure(string name, string qualifiedName)
          : base(name)
        {
            QualifiedName = qualifiedName;
        }

        internal string QualifiedName { get; }

        internal void PrepareCommand(SqlCommand sqlCommand, IEnumerable<object> values)
        {
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.CommandText = QualifiedName;

            // Double-checked locking means only one thread runs discovery, and every later call on
            // this instance reuses the cached list.
            if (_baseParameters == null)
            {
                lock (_queryLock)
                {
                    if (_baseParameters == null)
                    {
                        _baseParameters = DiscoverParameters(sqlCommand);
                    }
                }
            }

            var parameters = MapParamaters(_baseParameters, new Queue<object>(values));

            foreach (var parameter in parameters)
            {
                sqlCommand.Parameters.Add(parameter);
            }
        }

        internal IEnumerable<SqlParameter> MapParamaters(IEnumerable<SqlParameter> baseParameters, Queue<object> parameterValues)
        {
            List<SqlParameter> parameters;

            // A procedure with parameters @a and @b needs exactly two values. One value or three
            // values throw InvalidOperationException.
            if (parameterValues != null && baseParameters.Count() == parameterValues.Count)
            {
                parameters = new List<SqlParameter>();

                foreach (SqlParameter parameter in baseParameters)
                {
                    // Clone the base parameter before setting the value. This will
                    // prevent one result from overriding values in other results. 
                    SqlParameter clonedParameter = (SqlParameter)((ICloneable)parameter).Clone();
                    // A null value is sent as DBNull.Value, so the procedure receives SQL NULL.
                    clonedParameter.Value = parameterValues.Dequeue() ?? DBNull.Value;

                    parameters.Add(clonedParameter);
                }
            }
            else
            {
                throw new InvalidOperationException("The number of parameters does not match number of values for stored procedure.");
            }

            return parameters;
        }

        internal IEnumerable<SqlParameter> DiscoverParameters(SqlCommand command)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            // DeriveParameters asks the server about the procedure named in the command text.
            // CommandType and CommandText are therefore set before this call, and the connection
            // must be open.
            SqlCommandBuilder.DeriveParameters(command);

            foreach (SqlParameter parm in command.Parameters)
            {
                if (parm.ParameterName.Equals("@return_value", StringComparison.OrdinalIgnoreCase) == false)
                {
                    parameters.Add(parm);
                }
            }

            // Cleared so that PrepareCommand can add the cloned, value-filled parameters without
            // duplicates.
            command.Parameters.Clear();

            return parameters;
        }
    }
}
