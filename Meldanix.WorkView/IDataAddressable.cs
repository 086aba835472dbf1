namespace Meldanix.WorkView
{
    /// <summary>
    /// Allows enables a strongly typed objcet to be addressed via
    /// a data address not available in the strong wrapper.
    /// </summary>
    public interface IDataAddressable
    {
        /// <summary>
        /// Name of the Class addressed by this object.
        /// </summary>
        /// <example>rmdescription </example>
        string Class { get; }

        /// <summary>
        /// Retrieves the value from a data address in the object.
        /// </summary>
        object GetValue(string dataAddress);
    }
}
