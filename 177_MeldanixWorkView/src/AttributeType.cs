namespace Meldanix.WorkView
{
    /// <summary>
    /// Type of data that will be stored in an attribute definition.
    /// </summary>
    public enum AttributeType
    {
        /// <summary>
        /// Unknown at -1 keeps zero free for ShortInt, so a default zero value reads as ShortInt,
        /// not as an unknown type.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Byte storage in the range of [0,255]
        /// </summary>
        ShortInt = 0,

        /// <summary>
        /// 64 bit integer storage
        /// </summary>
        LargeInt = 1,

        /// <summary>
        /// Monetary storage with a pre-defined two decimal precision.
        /// </summary>
        Currency = 2,

        /// <summary>
        /// Floating point storage
        /// 
        /// Note: For storing currency use <see cref="Meldanix.WorkView.AttributeType.Currency"/>
        /// and for highly precise calculations use <see 
        /// cref="Meldanix.WorkView.AttributeType.Decimal"/>
        /// </summary>
        Float = 3,

        /// <summary>
        /// Calendar date with a time value set to 12:00 AM
        /// </summary>
        Date = 4,

        /// <summary>
        /// The numbers jump from 11 to 15, so 12 through 14 have no member and a cast from those
        /// numbers gives an unnamed value.
        /// </summary>
        DateTime = 5,

        /// <summary>
        /// 30 Character of ASCII
        /// </summary>
        Char = 6,

        /// <summary>
        /// 2000 Character of ASCII
        /// 
        /// WorkView validates all text lengths before storing.
        /// </summary>
        Text = 7,

        /// <summary>
        /// Stores a foreign key value to the specified class id or class name 
        /// by name.
        /// </summary>
        Relation = 8,

        /// <summary>
        /// Checkbox that stores the option of TRUE/FALSE in WorkView.
        /// </summary>
        Boolean = 9,

        /// <summary>
        /// Decimal and EncryptedAlphanumeric follow at 15 and 16; new types should not take 12
        /// through 14 unless their meaning there is known.
        /// </summary>
        Document = 10,

        /// <summary>
        /// 50 Character RTF limit
        /// </summary>
        FormattedText = 11,

        /// <summary>
        /// Stores precise high precision decimal values.  Use for storing 
        /// currency and calculations that do not wish to lose precision.
        /// </summary>
        Decimal = 15,

        /// <summary>
        /// Encrypted value.  Has the same aspects and behaviors as 
        /// <see cref="Meldanix.WorkView.AttributeType.Char"/> except the values are 
        /// encrypted.
        /// </summary>
        EncryptedAlphanumeric = 16,

        /// <summary>
        /// The names callers use for the types above, with the numbers Meldanix.Unity.WorkView's
        /// AttributeType gives them.
        /// </summary>
        Integer = LargeInt,
        Alphanumeric = Char,
    }
}
