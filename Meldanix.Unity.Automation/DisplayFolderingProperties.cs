namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Class that gets/sets the properties for the DisplayFoldering method.
    /// </summary>
    /// <seealso cref="UnityClientAutomation.DisplayFoldering(DisplayFolderingProperties)"/>
    public sealed class DisplayFolderingProperties : QueryKeywordBase<DisplayFolderingProperties>
    {
        #region Constructor

        /// <summary>
        /// FolderType is set only by the factory, which rejects null.
        /// </summary>
        internal DisplayFolderingProperties() { }

        #endregion

        #region Properties

        /// <summary>
        /// Searches query results based on the containing folder object.
        /// </summary>
        public FolderType FolderType { get; internal set; }

        #endregion
    }
}
