using System.Collections.Generic;

namespace Meldanix.Entity
{
    /// <summary>
    /// Represents a set of SQL to be executed on a database.
    /// </summary>
    public class SQLExecutionInfo
    {
        public SQLExecutionInfo(string sql, List<Meldanix.Data.ParameterInfo> parameters)
        {
            Parameters = parameters;
            SQL = sql;
        }

        /// <summary>
        /// SQL to be executed
        /// </summary>
        public string SQL
        {
            get;
            set;
        }
        /// <summary>
        /// List of any parameters to pass to the SQL statement.
        /// </summary>
        public List<Meldanix.Data.ParameterInfo> Parameters
        {
            get;
            set;
        }

        /// <summary>
        /// Returns a parameter list as an array.  May best suit the API you are interfacing with.
        /// </summary>
        public Meldanix.Data.ParameterInfo[] ParameterArray
        {
            get
            {
                // Throws when Parameters is null; each call returns a new array.
                return Parameters.ToArray();
            }
        }
    }
}
