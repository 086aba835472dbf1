namespace Meldanix.Unity.DocumentComposition
{
    /// <summary>
    /// An object containing the result information from a compose document request.
    /// </summary>
    public sealed class ComposeDocumentResponse : UnityObject
    {
        /// <summary>
        /// Gets the generated <see cref="Document"/> from the compose document request.
        /// </summary>
        public Document Document { get; internal set; }
        /// <summary>
        /// <see cref="DocumentCompositionError"/> with more information for requests that failed.
        /// </summary>
        public DocumentCompositionError ErrorInformation { get; internal set; }
        /// <summary>
        /// Document and ErrorInformation are both filled in by BatchServiceAccess. Either one may
        /// remain null.
        /// </summary>
        internal ComposeDocumentResponse(Application app)
            : base(app) { }
    }
}
