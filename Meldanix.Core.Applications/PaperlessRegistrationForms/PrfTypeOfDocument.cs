namespace Meldanix.Core.Applications.PaperlessRegistrationForms
{
    /// <summary>
    /// Defines the "Type of Document" options for an Advertisement
    /// on PRF.
    /// </summary>
    public enum PrfTypeOfDocument
    {
        /// <summary>
        /// An educational advertisement. Educational:
        /// "Education-based. No brand or product references."
        /// </summary>
        Educational,
        /// <summary>
        /// An advertisement. Ad: "Branding or referencing a
        /// product."
        /// </summary>
        Advertisement
    }
}
