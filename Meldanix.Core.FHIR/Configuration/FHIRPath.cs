namespace Meldanix.Core.FHIR.Configuration
{
    /// <summary>
    /// FHIRPath.
    /// </summary>
    public sealed class FHIRPath : IFHIRPath
    {
        /// <summary>
        /// Gets ID.
        /// </summary>
        public long ID { get; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FHIRPath"/> class.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="fhirPathText">The text.</param>
        public FHIRPath(long id, string fhirPathText)
        {
            // IDs must be greater than zero, so a default or unsaved record cannot be wrapped.
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(id, nameof(id));
            ID = id;
            // The text is not checked and may be null or empty.
            Text = fhirPathText;
        }
    }
}
