namespace Meldanix.WorkView
{
    /// <summary>
    /// This class represents a rmdescription object!
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IDescription : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmdescription>
    {
        #region Public Properties
        /// <summary>
        /// The ID of the description.
        /// </summary>
        /// <remarks>
        /// The property is available to derived classes for the purpose of initializing a new IDescription instance.
        /// The object returned by one of the IDescriptionDataAccess's methods will have the initialized
        /// value persisted to the database.
        /// </remarks>
        new long ID { get; set; }
        /// <summary>
        ///   Enumeration of all description object types.
        /// </summary>
        DescriptionType DescriptionType { get; }
        /// <summary>
        ///   UNdelocalized description as represented in the database.
        /// </summary>
        string RmDescription { get; }
        #endregion // Public Properties
    }
}
