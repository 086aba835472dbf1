namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The result of executing OnCreate Unity logic.
    /// </summary>
    public interface IUnityScriptOnCreateResult
    {
        /// <summary>
        /// Gets the object descriptor associated with the result.
        /// </summary>
        IWorkViewCreateObjectScriptDescriptor Descriptor { get; set; }

        /// <summary>
        /// Gets the list of pending attribute values.
        /// </summary>
        IAttributeValueList AttributeValues { get; set; }

        /// <summary>
        /// Gets a value indicating whether the operation was successful or not.
        /// </summary>
        bool Success { get; set; }
    }
}
