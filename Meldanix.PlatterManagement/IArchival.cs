/*
 * Archives content to disk groups, either as a single page with an explicit file type and
 * encoding, which returns a StorageRef, or as a page list under an overriding disk group.
 */
using Meldanix.PlatterManagement.Dependencies;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.PlatterManagement
{
    /// <summary>
    /// Enables archiving content to disk groups.
    /// </summary>
    public interface IArchival
    {
        StorageRef CopyPageToDiskgroup(long diskgroupId, Dependencies.IPageData pageData, IFileType fileType, Encoding explicitEncoding);
        void CopyDocumentPageListToDiskGroup(long overrideDiskgroupId, List<IDocumentPagePM> pages);
    }
}
