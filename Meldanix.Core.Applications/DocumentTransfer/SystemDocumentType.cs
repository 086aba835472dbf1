namespace Meldanix.Core.Applications.DocumentTransfer
{
    /// <summary>
    /// Represents system document types in DocumentTransfer. Note, these types will not be displayed
    /// in the AddDocument menu. 
    /// </summary>
    public enum SystemDocumentType : long
    {
        /// <summary>
        /// Represents a verification report
        /// </summary>
        VerificationReport = 2L
    }
}
