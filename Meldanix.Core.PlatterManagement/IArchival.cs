using System.Text;
using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement;

/// <summary>
/// Interface into the functions of archival for the PlatterManagement module in core
/// </summary>
public interface IArchival
{
    /// <summary>
    /// Copies a page of a document to a diskgroup
    /// </summary>
    /// <param name="diskgroupId">Diskgroup ID to copy the page to</param>
    /// <param name="pageData">PageData of the page being copied</param>
    /// <param name="fileType">File type of the document page being copied</param>
    /// <param name="explicitEncoding">The encoding to use</param>
    /// <returns>StorageRef to the newly copied page</returns>
    StorageRef CopyPageToDiskgroup(long diskgroupId, PageData pageData, FileType fileType, Encoding explicitEncoding);

    /// <summary>
    /// Copies a list of pages to a diskgroup
    /// </summary>
    /// <param name="overrideDiskgroupId">Diskgroup to copy pages to; if less than or equal to 0, pages will be copied to their respective diskgroups</param>
    /// <param name="pages">List of pages to copy</param>
    void CopyDocumentPageListToDiskGroup(long overrideDiskgroupId, DocumentPageList pages);
}
