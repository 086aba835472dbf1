namespace Meldanix.WorkView
{
    /// <summary>
    /// This interface is used by objects that build upon data objects
    /// generated via the Schema Editor
    /// 
    /// PLEASE ADHERE TO THE FOLLOWING CONVENTIONS WHEN CREATING
    /// NEW THREE TIER WRAPPERS
    ///   
    /// (1) The name of the the wrapper class when creating these 
    /// wrapper classes must be the same as the name of the data
    /// object the wrapper is wrapping with the first character
    /// capitalized (these wrapper classes will errors when used
    /// in SetIn). 
    /// 
    /// For example, the three tier wrapper for the existing 
    /// rmfilter data object is Filter.cs
    /// 
    /// (2) There should be a property for each field available in the 
    /// wrapped data object. The names for the properties must match
    /// like the name of the object that they are wrapping but the 
    /// first character capitalized. For example, Filter.cs has 
    /// all of the properties defined in the rmfilter data object 
    /// like ID, Filter's, Flags... etc.
    /// </summary>
    public interface IDataObjectContainer<T>
    {
        /// <summary>
        /// This function returns a copy of the data object contained within
        /// the object
        /// </summary>
        /// <returns>copy of this thing as a rmfilter</returns>
        T GetDataObjectCopy();

        /// <summary>
        /// The data source where the object was generated from.
        /// Null value means the local.
        /// </summary>
        string DataSourceName { get; }
    }
}
