using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    /// <summary>
    /// This implementation represents a technology specific implmentation for
    /// an underlying DataCommand.
    /// </summary>
    /// <remarks>
    /// This class exists strictly for use internally in the data provider infrastructure,
    /// not by normal application code.
    /// </remarks>
    public abstract class DatabaseCommand
    {
        /// <summary>
        /// The provider command this wrapper drives. It is fixed at construction and is never null.
        /// </summary>
        protected internal DbCommand DbCommand { get; }

        /// <summary>
        /// Derived classes pass in the provider command, which this wrapper then drives for its
        /// whole lifetime.
        /// </summary>
        protected DatabaseCommand (DbCommand command)
        {
            // A null command is rejected here, so every member can use DbCommand without a null
            // check.
            Guard.VerifyArgumentNotNull (command, "command", null);
            this.DbCommand = command;
        }

        /// <summary>
        /// Controls the default command behavior when processing the command in
        /// order.  This informs internal optimizations in terms of how data is loaded
        /// from the underlying data reader - for example, confirming things like
        /// whether multiple result sets are possible or not.
        /// </summary>
        public abstract CommandBehavior CommandBehavior {
            get;
            set;
        }

        /// <summary>
        /// Configures the maximum amount of time that the underlying command object is
        /// allowed to run before the database engine should terminate processing and
        /// cancel the command execution.
        /// </summary>
        /// <param name="seconds">
        /// The desired timeout value in seconds.  Note that the underlying data
        /// connection may have its own timeout value that is not controlled by this
        /// method - and when both command level and connection level timeouts are enabled,
        /// the shorter timeout is always the one used.
        /// </param>
        public abstract void SetTimeout (int seconds);

        /// <summary>
        /// A command counts as prepared once it has non-empty SQL text. Both null and "" read as
        /// not prepared.
        /// </summary>
        protected bool IsPrepared {
            get {
                return !string.IsNullOrEmpty (this.DbCommand.CommandText);
            }
        }

        /// <summary>
        /// Prepares the command to execute the provided query by assigning its sql syntax
        /// to the command object effectively preparing it for a specific query.
        /// </summary>
        public abstract void PrepareCommand (CompiledQuery query);

        /// <summary>
        /// Prepares the command to run the named stored procedure with the given argument values.
        /// </summary>
        public abstract void PrepareCommand (StoredProcedure query, object[] parameters);

        /// <summary>
        /// Executes the query with no result set (such as for insert statemtents) and
        /// returns the count of rows affected.
        /// </summary>
        public abstract int ExecuteNonQuery ();

        /// <summary>
        /// Executes the query within a command data source and returns a reader that
        /// represents the underlying query data set.
        /// </summary>
        public abstract DatabaseReader ExecuteDataReader ();

        /// <summary>
        /// Executes the query and returns a scalar "single result" coming from the database.
        /// </summary>
        public abstract object ExecuteScalar ();

        /// <summary>
        /// Executes a stored procedure and returns the values of any output parameters
        /// defined on the stored procedure (if any) in a key/value dictionary.
        /// </summary>
        /// <returns>
        /// A dictionary of output parameters names and including their values as
        /// returned by the most recent execution of the procedure.
        /// </returns>
        public abstract IDictionary<string, object> ExecuteStoredProcedure ();

        /// <summary>
        /// Executes a stored procedure and returns data reader that can be used to examine the
        /// underlying data.
        /// </summary>
        /// <returns>
        /// An IDataReader that can either return error information from the procedure or
        /// contain any data set records that the procedure may also return.
        /// </returns>
        public abstract IDataReader ExecuteStoredProcedureReader();

        protected Logger Logger { get; set; }
    }
}
