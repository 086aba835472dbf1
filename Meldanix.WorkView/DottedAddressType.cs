namespace Meldanix.WorkView
{
    /// <summary>
    /// Addressing method to use when constructing a Dotted Address
    /// </summary>
    public enum DottedAddressType
    {
        /// <summary>
        /// All class, attribute, and view identifiers are specified by their Name properties
        /// </summary>
        Named = 0,

        /// <summary>
        /// All class, attribute, and view identifiers are specified by their corresponding IDs
        /// </summary>
        Numeric = 1
    }
}
