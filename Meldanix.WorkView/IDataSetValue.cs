namespace Meldanix.WorkView
{
    /// <summary>
    /// This class represents a DataSetValue object!
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IDataSetValue : ICoreObjectIndexedById
    {
        /// <summary>
        /// The value of the current DataSetValue.
        /// </summary>
        string DataValue { get; }

        /// <summary>
        /// The parent dataset value ID.
        /// </summary>
        long ParentDataID { get; }

        /// <summary>
        /// The DataSet's ID.
        /// </summary>
        long DataSetID { get; }

        /// <summary>
        /// The sequence ID.
        /// </summary>
        long SequenceID { get; }
    }
}
