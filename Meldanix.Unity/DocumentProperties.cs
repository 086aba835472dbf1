namespace Meldanix.Unity
{
    /// <summary>
    /// Represents details about document content
    /// </summary>
    internal sealed class DocumentProperties : UnityObject
    {
        /// <summary>
        /// Gets or Sets details about document rendition
        /// </summary>
        internal RenderingProperties RenderingInfo { get; set; }

        /// <summary>
        /// Holds only rendering details for now; RenderingInfo stays null until something assigns
        /// it.
        /// </summary>
        internal DocumentProperties(Application application)
            : base(application)
        {
        }
    }
}
