namespace Meldanix.WorkView
{
    /// <summary>
    /// Defines the types of exceptions supported.
    /// </summary>
    public enum ExceptionType
    {
        /// <summary>
        /// Zero is Unknown, so an unset type does not read as Unauthorized.
        /// </summary>
        Unknown = 0,
        Unauthorized = 1,
        RequiredAttributesNotSet = 2,
        ReadonlyAttributesSet = 3
    }
}
