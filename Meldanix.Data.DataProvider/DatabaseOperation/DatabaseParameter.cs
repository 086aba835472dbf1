using System.Data.Common;

namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    /// <summary>
    /// Represents a database parameter when executing a database query.  Parameters
    /// are methods for performing such operations as evaluating where clauses or
    /// inserting values into a column or other such operations.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is typically constructed automatically by the QueryBuilder system and is rarely
    /// used as a stand-alone object in the general-purpose API.  It exists as a
    /// public class to represent what is presumed to be an internal method on the resultant
    /// LoadOperation or stored procedural API calls.
    /// </para>
    /// <para>
    /// This class exists strictly for use internally in the data provider infrastructure,
    /// not by normal application code.
    /// </para>
    /// </remarks>
    /// <seealso cref="QueryBuilder"/>
    /// <seealso cref="LoadOperation"/>
    public abstract class DatabaseParameter
    {
        /// <summary>
        /// The wrapped provider parameter is stored as given. The constructor does not check it for
        /// null.
        /// </summary>
        protected DatabaseParameter (DbParameter parameter)
        {
            this.DbParameter = parameter;
        }

        protected internal DbParameter DbParameter { get; }

        /// <summary>
        /// Returns an independent copy, so a copied query can take new values without changing the
        /// source parameter.
        /// </summary>
        public abstract DatabaseParameter DeepCopy ();
    }
}
