namespace Meldanix.Core.Unity.ServiceModelLayer
{
    /// <summary>
    /// Describes a content type.
    /// </summary>
    public enum ContentType
    {
        /// <summary>
        /// Document
        /// </summary>
        Document = 0,
        /// <summary>
        /// Folder
        /// </summary>
        Folder,
        /// <summary>
        /// Work Object
        /// </summary>
        WVObject,
    }
}
