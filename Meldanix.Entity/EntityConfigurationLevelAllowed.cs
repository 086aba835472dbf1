namespace Meldanix.Entity
{
    /// <summary>
    /// How far a type may be configured, from no changes to all allowed changes.
    /// </summary>
    public enum EntityConfigurationLevelAllowed
    {
        /// <summary>
        /// No changes are allowed to the type
        /// </summary>
        None,

        /// <summary>
        /// Changes to only the dataset are allowed
        /// </summary>
        DataSetsOnly,

        /// <summary>
        /// All allowable changes are allowed
        /// </summary>
        All,
    }
}
