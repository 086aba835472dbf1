/*
 * Stores PCL content as a single document page, either by copying the one page data to a disk
 * group (CreatePages) or by reusing where the rendition's existing first page is stored
 * (MigratePages). Both methods accept at most one page data. Both set extension, page flags, size
 * and rotation the same way, and both call the native page counter.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.PlatterManagement.StreamCallbacks;
using Meldanix.Data;
using System.Runtime.InteropServices;

namespace Meldanix.Core {
     public class PclStorageHandler: StorageHandler {

        /// <summary>
        /// Native CountPages from OBCorePCL.dll, called with the cdecl convention; it reads the PCL
        /// data through the marshal package that PMStreamCallbacks builds.
        /// </summary>
        [DllImport("OBCorePCL.dll", EntryPoint = "CountPages", CharSet = CharSet.Unicode, CallingConvention =  CallingConvention.Cdecl)]
        internal static extern int CountPages(PageHandlerMarshalPackage _marshalPackage);

        public PclStorageHandler(Session session) : base(session) { }

        protected internal override DocumentPageList CreatePages(PageDataList pageDataList, DocumentStorageProperties props) {

            // More than one page data throws before anything is copied; an empty list skips the
            // loop and returns an empty page list.
            if (pageDataList.Count > 1) {
                throw new System.InvalidOperationException("This storage handler does not support multiple page datas");
            }

            DocumentPageList documentPages = new DocumentPageList();

            using (documentPages.WritableContext()) {
                var archival = PlatterManagement.Factory.GetArchival(_session);
                var diskGroupID = GetDiskgroupIDForStorage(_session, props);

                var fileType = props.SystemProperties.FileType;

                foreach (var pageData in pageDataList) {
                    pageData.GeneralProperties.Extension = GetExtension(pageData, fileType);

                    // The copy must come first, because the returned storage reference supplies
                    // the length, disk group, platter and relative path used below.
                    var storageRef = archival.CopyPageToDiskgroup(diskGroupID, pageData, fileType, props.DocumentProperties.TextEncoding);

                    getPCLPageCount(pageDataList);

                    // Example: BatchID 5 with layout Offset 10 gives PCLRE | Subpage; BatchID 0
                    // with Offset 0 gives None.
                    PageCreation pageFlags = props.BatchProperties.BatchID > 0 ? PageCreation.PCLRE : PageCreation.None;
                    if (props.PageLayoutProperties.Offset > 0) {
                        pageFlags |= PageCreation.Subpage;
                    }

                    // A positive layout Size wins; otherwise the stored length is used, e.g. Size
                    // 0 and a stored length of 4096 give 4096. The page index is always 0.
                    var page = CoreDocumentPage.Create(_session, props.PageLayoutProperties.Offset,
                        props.PageLayoutProperties.Size > 0 ? props.PageLayoutProperties.Size : storageRef.Length,
                        storageRef.DiskgroupId, storageRef.LogicalPlatterId, 0, storageRef.RelativePath,
                        props.BatchProperties.BatchID, pageFlags, fileType, storageRef.TextEncoding);
                    documentPages.Add(page);
                    // Only the rotation keyed 0 applies; without it the rotation set by Create is
                    // kept.
                    page.Rotation = props.PageLayoutProperties.PageRotations.ContainsKey(0) ? props.PageLayoutProperties.PageRotations[0] : page.Rotation;
                }
                return documentPages;
            }
        }

        protected internal override DocumentPageList MigratePages(PageDataList pageDataList, DocumentStorageProperties props) {

            if (pageDataList.Count > 1) {
                throw new System.InvalidOperationException("This storage handler does not support multiple page datas");
            }

            // No copy happens here: location, size and batch come from the rendition's first
            // existing page.
            DocumentPage page = props.DocumentProperties.Rendition.Pages[0];
            DocumentPageList documentPages = new DocumentPageList();

            using (documentPages.WritableContext()) {
                FileType fileType = props.SystemProperties.FileType;
                foreach (PageData pageData in pageDataList) {

                    pageData.GeneralProperties.Extension = GetExtension(pageData, fileType);

                    getPCLPageCount(pageDataList);

                    // Flags follow the existing page's BatchID and Offset, while the offset passed
                    // to Create comes from the layout properties.
                    PageCreation pageFlags = page.BatchID > 0 ? PageCreation.PCLRE : PageCreation.None;
                    if (page.Offset > 0) {
                        pageFlags |= PageCreation.Subpage;
                    }

                    var docPage = CoreDocumentPage.Create(_session, props.PageLayoutProperties.Offset,
                        props.PageLayoutProperties.Size > 0 ? props.PageLayoutProperties.Size : page.Size,
                        page.DiskgroupID, page.LogicalPlatterID, 0, page.RelativePath,
                        page.BatchID, pageFlags, fileType, props.DocumentProperties.TextEncoding);
                    documentPages.Add(docPage);
                    docPage.Rotation = props.PageLayoutProperties.PageRotations.ContainsKey(0) ? props.PageLayoutProperties.PageRotations[0] : docPage.Rotation;
                }
                return documentPages;
            }
        }

        /// <summary>
        /// Counts pages in the first page data's stream, read as a FileStream and disposed
        /// afterwards; any exception yields 0.
        /// </summary>
        private static long getPCLPageCount(PageDataList pageDataList) {
            long count = 0;
            try {
                using (var fileStream = pageDataList[0].Stream as System.IO.FileStream) {
                    var callback = new PMStreamCallbacks(fileStream);
                    count = CountPages(callback.CreateMarshalPackageForPCLImport());
                }
            }
            catch {
                count = 0;
            }
            return count;
        }
    }
}
