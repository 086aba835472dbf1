using System.Data;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// These signatures match the IDbCommand members of the same names, so an IDbCommand
    /// implementation can satisfy them directly. CommandText is read-only here.
    /// </summary>
    interface ILoggableCommand
	{
        /// <summary>
        /// Gets the query of the database command being issued.
        /// </summary>
		string CommandText { get; }

        /// <summary>
        /// Execute a database command that has no results.
        /// </summary>
        /// <returns>Returns the number of rows affected by the command.</returns>
		int ExecuteNonQuery();
        /// <summary>
        /// Execute a database command with no results.
        /// </summary>
        /// <param name="cmdBehavior">Behaviors to apply to the <see cref="IDataReader"/> returned.</param>
        /// <returns>Returns the <see cref="IDataReader"/> providing access to the results of the command.</returns>
		IDataReader ExecuteReader(CommandBehavior cmdBehavior);
        /// <summary>
        /// Execute a command returning a single cell in a database.
        /// </summary>
        /// <returns>Returns an object representing the first column's value of the first row's results.</returns>
		object ExecuteScalar();
	}
}
