namespace Meldanix.Unity.DocumentComposition
{
    /// <summary>
    /// An object containing information
    /// </summary>
    public sealed class DocumentCompositionError : UnityObject
    {
        /// <summary>
        /// Stored as a raw long. Reading maps it back, and any unknown code reads as Other.
        /// </summary>
        private long _errorType;
        /// <summary>
        /// Gets the error message attributed to the Document Composition Error.
        /// </summary>
        public string ErrorMessage { get; internal set; }
        /// <summary>
        /// Gets the error type attributed to the Document Composition Error.
        /// </summary>
        public DocumentCompositionErrorType ErrorType
        {
            // A value that was never set is 0, which reads as Other.
            get { return Utility.ConvertToDocumentCompositionErrorType(_errorType); }
            internal set { _errorType = (long)value; }
        }
        /// <summary>
        /// Gets the collection of matching <see cref="Document"/>s.
        /// </summary>
        /// <value>The matching document collection.</value>
        /// <remarks><para>This property will be populated with the matching documents by the ErrorType of
        /// <see cref="DocumentCompositionErrorType.MultipleParentDocumentsForRevisionFound"/>.</para></remarks>
        public DocumentList MatchingDocuments { get; internal set; }

        /// <summary>
        /// Properties are filled in after construction by the batch response parsing.
        /// </summary>
        internal DocumentCompositionError(Application application)
            : base(application)
        { }
    }
}
