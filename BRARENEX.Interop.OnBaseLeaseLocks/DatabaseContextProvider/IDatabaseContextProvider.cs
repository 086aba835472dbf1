using Meldanix.Data;

namespace BRARENEX.Interop.OnBaseLeaseLocks.DatabaseContextProvider
{
    /// <summary>
    /// Performs database operations for the OnBase Lock Provider.
    /// </summary>
    public interface IDatabaseContextProvider
    {
        /// <summary>
        /// Creates a <see cref="DatabaseContext"/> instance for use with the framework.
        /// </summary>
        /// <remarks>
        /// Callers are responsible for disposing the result of this method.
        /// </remarks>
        DatabaseContext CreateDatabaseContext();
    }
}
