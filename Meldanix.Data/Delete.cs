using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data
{
    /// <summary>
    /// Static entry for Delete Query Construction.  Creates the actual API object.
    /// See Query API Reference for fluent API usage.
    /// </summary>
    public sealed class Delete<T> where T : DataObject
    {
        /// <summary>
        /// Entry for creating DeleteQuery construction
        /// </summary>
        public static IModifierBeginScope<T> Where
        {
            // Each access returns a fresh DeleteAPI, so two chains started from this property
            // never share state.
            get { return new DeleteAPI<T>(); }
        }

        /// <summary>
        /// Entry for Deleting all records from the table
        /// </summary>
        public static IModifierQuery<T> EndQuery
        {
            // Skips the WHERE stage entirely, so the resulting query carries no filter and targets
            // every row of the table.
            get { return new DeleteAPI<T>(); }
        }
    }
}
