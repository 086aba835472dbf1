using System.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Data
{
    /// <summary>
    /// Represents a compiled data operation.
    /// </summary>
    public interface ICoreAbsCompiledOperation
    {
        #region Properties & Indexers

        /// <summary>
        /// Gets or sets a flag controlling whether parameterization should be suppressed.
        /// </summary>
        bool SuppressParameterization { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns an <see cref="IDataReader"/> that can be used to read the results of the query.
        /// </summary>
        /// <remarks>
        /// DataOperationParameter notes:
        /// Taken from ODBC Driver for Informix docs:
        /// When you execute a non-SELECT statement with the ExecuteNonQuery method, do not include null
        /// columns in the column list or use the NULL keyword as a literal value for the column value.
        /// You should specify a value of DBNull instead. For example, you should use one of the following
        /// statements instead of including the NULL keyword in the statement text:
        /// command.Text = "INSERT INTO table (column1) VALUES(?)" +
        /// command.Parameters.Add(command.Parameters.Add(&quot;param1&quot;,DBNull.Value));
        /// In the SqlCommand object will scan command.Text looking for a parameter by the '@' prefix:
        /// It will then compare the name of the parameter to the length you defined the parameter size
        /// to be, if the lengths differ, the SqlCommand object will try to resize the parameter by
        /// allocating memory via 'memcpy'
        /// </remarks>
        /// <param name="dop">The source <see cref="DataOperation"/> used to provide the query information.</param>
        /// <param name="parameters">Paramter values to populate the data operation with.</param>
        /// <returns>An <see cref="IDataReader"/> containing the query results.</returns>
        IDataReader ExecuteReader(DataOperation dop, params object[] parameters);

        #endregion
    }
}
