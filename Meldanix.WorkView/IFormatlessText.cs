namespace Meldanix.WorkView
{
    /// <summary>
    /// A class to represent formatless text.
    ///
    /// This class is used for displaying text attributes that don't
    /// have a global format assigned and where the data is guaranteed
    /// not to contain formatting information
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your System Administrator for additional support.
    /// 
    /// </summary>
    public interface IFormatlessText : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmformatlesstext>
    {
        /// <summary>
        /// An attribute ID relative to this text.
        /// </summary>
        long SourceAttrID { get; }

        /// <summary>
        /// Text value.
        /// </summary>
        string Value { get; set; }
    }
}
