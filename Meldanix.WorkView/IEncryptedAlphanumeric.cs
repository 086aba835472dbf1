namespace Meldanix.WorkView
{
    /// <summary>
    /// A class to represent an EncryptedAlphanumeric condition.
    /// 
    /// The condition is the value
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your System Administrator for additional support.
    /// 
    /// </summary>
    public interface IEncryptedAlphanumeric : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmencryptedalpha>
    {
        /// <summary>
        /// Attribute ID related to the value.
        /// </summary>
        long SourceAttrID { get; }

        /// <summary>
        /// The value corresponding to the condition.
        /// </summary>
        string Value { get; set; }
    }
}
