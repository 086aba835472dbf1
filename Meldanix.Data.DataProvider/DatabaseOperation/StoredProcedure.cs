namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    /// <summary>
    /// Represents an SQL stored procedure in a database.
    /// </summary>
    /// <remarks>
    /// This class exists strictly for use internally in the data provider infrastructure,
    /// not by normal application code.
    /// </remarks>
    public abstract class StoredProcedure
    {
        /// <summary>
        /// The procedure name exactly as passed in. The constructor does not check it for null.
        /// </summary>
        public string Name { get; }

        protected StoredProcedure (string name)
        {
            this.Name = name;
        }
    }
}
