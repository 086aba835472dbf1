namespace Meldanix.WorkView
{
    /// <summary>
    /// Type of user action taken in Designer
    /// </summary>
    public enum DesignerActionType
    {
        /// <summary>
        /// The action caused an update, such as the main title of the filter being edited, or a new row being added
        /// </summary>
        Other = 0,
        
        /// <summary>
        /// Drop the components at a new location
        /// </summary>
        Drop = 1,

        /// <summary>
        /// Copy the components and all child components
        /// </summary>
        Copy = 2,

        /// <summary>
        /// Cut the components and all child components
        /// </summary>
        Cut = 3,
    }
}
