namespace Meldanix.Common.Config
{
    /// <summary>
    /// File type IDs that the disconnected e-form logic tests a document type's file type against
    /// (the numbers of Meldanix.FileTypes).
    /// </summary>
    public enum FileTypeIDs : long
    {
        /// <summary>The virtual e-form file type: the page holds only the form's post data.</summary>
        Virtual = (long)global::Meldanix.FileTypes.VirtualElectronicForm,
    }
}
