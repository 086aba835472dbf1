using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data
{
    /// <summary>
    /// Static entry for Update Query Construction.  Creates the actual API object.
    /// See Query API Reference for fluent API usage.
    /// </summary>
    public sealed class Update<T> where T : DataObject
    {
        /// <summary>
        /// Entry for creating Update Query construction
        /// </summary>
        public static IUpdateColumn<T> Set
        {
            // A fresh UpdateAPI per access; Set opens the chain with the column assignment step.
            get { return new UpdateAPI<T>(); }
        }
    }
}
