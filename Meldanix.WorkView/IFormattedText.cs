namespace Meldanix.WorkView
{
    /// <summary>
    /// A class to represent Formatted text.
    /// 
    /// This is unformatted data in a binary format
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your System Administrator for additional support.
    /// 
    /// </summary>
    public interface IFormattedText : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmformattedtext>
    {
        /// <summary>
        /// The Attribute ID relative to the text.
        /// </summary>
        long SourceAttrID { get; }

        /// <summary>
        /// Raw text value.
        /// </summary>
        string Value { get; set; }
    }
}
