/*
 * What storing a document did; Unknown is zero, the default.
 */
namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    public enum StorageAction
    {
        Unknown,
        NewDocument,
        Error,
        Revision,
        NEW,
        REVISE,
        CreateDocument,
        AddPage,
        AppendRevision,
        AddRendition,
        AddRevision,
        DefaultRenditionOverwrite,
        /// <summary>
        /// Shares the value of Error, so the two names compare equal.
        /// </summary>
        ERROR = Error
    }
}
