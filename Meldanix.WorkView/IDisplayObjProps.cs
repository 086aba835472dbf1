namespace Meldanix.WorkView
{
    /// <summary>
    /// The class represents an empty object.
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IDisplayObjProps : ICoreObjectIndexedById
    {
        #region Public Properties
        /// <summary>
        /// Gets ContextType.
        /// </summary>
        /// <returns>
        /// ContextType.
        /// </returns>
        ContextType ContextType { get; }
        /// <summary>
        /// Gets ContextID.
        /// </summary>
        /// <returns>
        /// long context ID.
        /// </returns>
        long ContextID { get; }
        /// <summary>
        /// Gets ClassID.
        /// </summary>
        /// <returns>
        /// long class ID.
        /// </returns>
        long ClassID { get; }
        /// <summary>
        /// Gets ScreenID.
        /// </summary>
        /// <returns>
        /// long screen ID.
        /// </returns>
        long ScreenID { get; }
        #endregion // Public Properties
    }
}
