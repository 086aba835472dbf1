using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// Base source that is referenced as part of the Source Component Model
    /// </summary>
    public interface IOBASource
    {
        #region Properties

        /// <summary>
        /// This is the component type that is metadata for the source component in the db.
        /// </summary>
        string ComponentType { get; }

        /// <summary>
        /// The Config Editor name of the component
        /// English Display name for the OBA component - this should reference the constants within the TextMap class
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// English technical name for the OBA component - this should reference the constants within the TextMap class
        /// This should match the url path 
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Route of the source within the app that required to access the source.
        /// </summary>
        string Route { get; }
        #endregion
        #region Methods
        /// <summary>
        /// Configuration and components will be cleaned up when the source is removed.
        /// </summary>
        Task DeleteAsync(CancellationToken cancellation);
        #endregion
    }
}
