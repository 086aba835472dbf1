namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// Base Action that is referenced as part of the Action Component Model
    /// </summary>
    public interface IOBAAction
    {
        #region Properties

        /// <summary>
        /// The component type of the Action
        /// </summary>
        string ComponentType { get; }

        /// <summary>
        /// The Config Editor name of the component
        /// English Display name for the OBA component - this should reference the constants within the TextMap class
        /// </summary>
        string DisplayName { get; }

        #endregion
    }
}
