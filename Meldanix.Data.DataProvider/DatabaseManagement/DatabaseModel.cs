using System.Collections.Generic;
using Meldanix.Data.Database;

namespace Meldanix.Data.DataProvider.DatabaseManagement
{
    /// <summary>
    /// Represents a common abstract machine representing an underlying database with a
    /// defined set of database objects and their corresponding integrity.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class exists strictly for use internally in the data provider infrastructure,
    /// not by normal application code.
    /// </para>
    /// This object is typically send back from the underlying database proper and then
    /// passed to the authorized vendor library to produce and flush a version of the script.
    /// </remarks>
    public abstract class DatabaseModel
    {

        /// <summary>
        /// Makes the model omit user creation from the create script.
        /// </summary>
        public abstract void SkipUserCreation ();

        /// <summary>
        /// Limits the model to granting object privileges.
        /// </summary>
        public abstract void OnlyAssignObjectPrivileges ();

        /// <summary>
        /// Drives the execution of the script against the underlying database itself.
        /// </summary>
        public abstract void Create ();

        /// <summary>
        /// Generates the literal script but doesn't actually execute it against the database.
        /// </summary>
        public abstract string GenerateScript ();

        /// <summary>
        /// The Add methods below register objects with the model. Create runs the resulting script,
        /// and GenerateScript returns it as text.
        /// </summary>
        public abstract void AddUser (DatabaseUser user);

        public abstract void AddRole (DatabaseRole role);

        public abstract void AddTable (TableDefinition table);

        /// <summary>
        /// Adds columns to a table that already exists in the model.
        /// </summary>
        public abstract void AddColumns (TableDefinition tableDefinition, IEnumerable<ColumnDefinition> columns);

        /// <summary>
        /// Widens the column's length in the model.
        /// </summary>
        public abstract void IncreaseColumnLength (TableDefinition tableDefinition, ColumnDefinition columnDefinition);

        public abstract void AddIndex (TableDefinition table, IndexDefinition index);

        public abstract void DropIndex (TableDefinition table, IndexDefinition index);

        public abstract void AddTableSpace (Tablespace tablespace);

        public abstract void AddSchema (Schema schema);

        /// <summary>
        /// Rows to insert once the model's tables exist. T must have a parameterless constructor.
        /// </summary>
        public abstract void AddDefaultData<T> (IEnumerable<T> data) where T : DataObject, new ();

        /// <summary>
        /// Returns a collection of missing privileges that the database user is missing.
        /// </summary>
        public abstract IEnumerable<string> CheckRequiredPrivileges ();
    }
}
