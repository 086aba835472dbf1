namespace Meldanix.Core.Data
{
    /// <summary>
    /// Defines a TransitionLogDataAccess constructor, allowing instances
    /// for database interactions to be constructed.
    /// </summary>
    internal class TransitionLogDataAccessFactory : ITransitionLogDataAccessFactory
    {
        /// <summary>
        /// Constructs a TransitionLogDataAccess instance.
        /// </summary>
        /// <param name="dataSource">The data source target, typically "TD" to represent the main database.</param>
        /// <returns>An instance of ITransitionLogDataAccess, typically TransitionLogDataAccess.</returns>
        public ITransitionLogDataAccess Create(string dataSource)
        {
            // Each call returns a new data access object bound to the given data source; nothing
            // is shared between callers.
            return new TransitionLogDataAccess(dataSource);
        }
    }
}
