using System;

namespace Meldanix.Data.DataProvider.DatabaseManagement
{
    /// <summary>
    /// Provides generic database services for common tasks when connecting to multiple database platforms.
    /// </summary>
    public abstract class DatabaseServices
    {
        /// <summary>
        /// Returns the logged in user of the database.
        /// </summary>
        public abstract string GetCurrentLoggedUser ();

        /// <summary>
        /// This function will check that the database has a valid collation.  The valid collations
        /// vary depending on if the Use64BitIntegers flag is set.
        /// </summary>
        /// <returns>
        /// A value of true is returned when the database collation is valid.
        /// A value of false is returned when the database collation is invalid.
        /// </returns>
        public abstract bool IsValidDatabaseCollation ();

        /// <summary>
        /// Returns the database server's current time with the time zone offset set. The
        /// time zone offset is for the server, so this may be different than the client.
        /// </summary>
        public abstract DateTimeOffset GetDatabaseTime ();
    }
}
