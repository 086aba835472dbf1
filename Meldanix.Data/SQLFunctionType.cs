namespace Meldanix.Data {
    /// <summary>
    /// Kinds of SQL functions
    /// </summary>
    internal enum SQLFunctionType {
        /// <summary>
        /// None is zero, so a default value means no SQL function.
        /// </summary>
        None = 0,
        Count = 1,
        Min = 2,
        Max = 3,
        Sum = 4
    }
}
