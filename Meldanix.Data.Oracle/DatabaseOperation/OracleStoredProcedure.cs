/*
 * Calls an Oracle stored procedure by its qualified name, with values supplied in order. On the
 * first PrepareCommand the parameter list is derived from the database under a lock and cached.
 * Each call then clones the cached parameters, fills in the values from a queue in order while
 * skipping REF CURSOR parameters, and adds the clones to the command.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    internal class OracleStoredProcedure : StoredProcedure
    {
        private IEnumerable<OracleParameter> _baseParameters;
        private readonly object _queryLock = new object();

        internal OracleStoredProcedure(string name, string qualifiedName)
            : base(name)
        {
            QualifiedName = qualifiedName;
        }

        internal string QualifiedName { get; }

        internal List<OracleParameter> MapParameters(IEnumerable<OracleParameter> baseParameters, Queue<object> parameterValues)
        {
            // Values must match the non-cursor parameters one for one. Example: parameters (id,
            // name, cursor) need exactly two values, id first and then name; one value or three
            // values throw, and so does a null queue.
            if (parameterValues != null && baseParameters.Count(s => s.OracleDbType != OracleDbType.RefCursor) == parameterValues.Count)
            {
                var params1 = new List<OracleParameter>();
                foreach (var param in baseParameters)
                {
                    // Cloning keeps per-call values out of the cached parameters.
                    var param2 = (OracleParameter)param.Clone();
                    if (param.OracleDbType != OracleDbType.RefCursor)
                    {
                        // A null value is sent as DBNull.Value.
                        param2.Value = parameterValues.Dequeue() ?? DBNull.Value;
                    }
                    params1.Add(param2);
                }

                return params1;
            }

            throw new InvalidOperationException("The number of parameters does not match number of values for stored procedure.");
        }

        internal IEnumerable<OracleParameter> DiscoverParameters(OracleCommand oracleCommand)
        {
            oracleCommand.CommandType = System.Data.CommandType.StoredProcedure;
            oracleCommand.CommandText = QualifiedName;
            OracleCommandBuilder.DeriveParameters(oracleCommand);
            var parameters = new List<OracleParameter>();
            foreach (OracleParameter parameter in oracleCommand.Parameters)
            {
               parameters.Add(parameter);
            }

            // The derived parameters are removed from the command so that PrepareCommand can add
            // the filled clones without duplicates.
            oracleCommand.Parameters.Clear();

            return parameters;
        }

        internal void PrepareCommand(OracleCommand oracleCommand, IEnumerable<object> values)
        {
            oracleCommand.CommandType = System.Data.CommandType.StoredProcedure;
            oracleCommand.CommandText = QualifiedName;
            if (_baseParameters == null)
            {
                lock (_queryLock)
                {
                    // Checked again inside the lock so that concurrent first calls derive the
                    // parameters only once.
                    if (_baseParameters == null)
                    {
                        _baseParameters = DiscoverParameters(oracleCommand);
                    }
                }
            }

            var queue = new Queue<object>(values);
            var parameters = MapParameters(_baseParameters, queue);
            
            foreach (var parameter in parameters)
            {
                oracleCommand.Parameters.Add(parameter);
            }
        }
    }
}
