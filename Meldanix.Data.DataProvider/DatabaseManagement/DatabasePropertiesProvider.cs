using System.Collections.Generic;

namespace Meldanix.Data.DataProvider.DatabaseManagement
{
    /// <summary>
    /// Represents a collection of provider methods for querying database structure and
    /// properties from a database.
    /// </summary>
    /// <remarks>
    /// This is a separate interface from other database provider services because it
    /// is often necessary to query these against multiple database's way before actual
    /// execution of schema operations.  For most other operations, this can be obtained from
    /// a DatabaseContext (but those in turn assume they will connect to a single database
    /// for all operations somewhere deep in the code).
    /// </remarks>
    /// <seealso cref="DatabaseContext" />
    public abstract class DatabasePropertiesProvider
    {
        /// <summary>
        /// Every identity column in the database, used to seed IdentityProvider.
        /// </summary>
        public abstract IEnumerable<IdentityColumn> GetAllIdentityColumns();

        /// <summary>
        /// Returns the current name of the database being queried against.
        /// </summary>
        public abstract string GetDatabaseName ();

        /// <summary>
        /// Returns a container with key properties specific to itms stored in
        /// a database that is believed to be derived from an OnBase database.
        /// </summary>
        public abstract OnBaseDatabaseProperties GetOnBaseDatabaseProperties ();
    }
}
