namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// How a document of a file type may be checked out for editing in its own application. The
    /// client receives the value as a number.
    /// </summary>
    public enum EDMCheckoutType : long
    {
        /// <summary>The file type cannot be checked out.</summary>
        None = 0,
        /// <summary>A persistent check-out, allowed by the document type and its privilege.</summary>
        DocumentTypePersisted = 1,
        /// <summary>A keyword lock held for as long as the document is edited.</summary>
        KeywordSustainedLock = 2,
        /// <summary>An explicit check-out that is ended by checking the document in.</summary>
        CheckInCheckOut = 3,
    }
}
