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
        ReadonlyAttributesSet = 3,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Message = 4,
        PermissionsViolation = 5,
        Query = 6,
        RequiredAttributeNotSet = 7,
        SaveDenied = 8,
        Security = 9,
        SecurityException = 10,
    }
}
