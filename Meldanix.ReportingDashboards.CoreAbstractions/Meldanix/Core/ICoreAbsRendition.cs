/*
 * One rendition of a document: the owning document and its ID, the revision ID, the file type and
 * the page list.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    internal interface ICoreAbsRendition
    {
        #region Properties

        IDocument Document { get; }
        long DocumentID { get; }
        ICoreAbsFileType FileType { get; }
        long RevisionID { get; }
        ICoreObjectList<ICoreAbsDocumentPage> Pages { get; }
        #endregion
    }
}
