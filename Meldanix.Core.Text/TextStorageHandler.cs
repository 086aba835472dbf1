/*
 * Stores a text document as a single page file with the default ctx extension. CreatePages copies
 * the one page data into a disk group through the archival service and builds a page record from
 * the returned location. MigratePages instead reuses the location, size, batch and encoding of the
 * rendition's existing first page, without copying. Both then count logical pages by parsing the
 * text stream and apply any rotation set for page index 0.
 */
using System.IO;

using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Core.PlatterManagement;


namespace Meldanix.Core.Text
{
    /// <summary>
    /// Internal helper class
    /// </summary>
    internal class TextStorageHandler : StorageHandler
    {
        public TextStorageHandler(Session session) : base(session) { }

        /// <summary>
        /// Get the default extension for this StorageHandler
        /// </summary>
        /// <value>The default extension string</value>
        protected internal override string DefaultExtensionString
        {
            get { return ExtensionString.ctx; }
        }

        /// <summary>
        /// Every page gets the default extension, whatever the page data or file type.
        /// </summary>
        protected override string GetExtension(PageData pd, FileType ft)
        {
            return this.DefaultExtensionString;
        }

        protected internal override DocumentPageList CreatePages(PageDataList pageDataList, DocumentStorageProperties props)
        {
            // More than one page data is rejected, because this handler writes a single file per
            // document.
            if (pageDataList.Count > 1)
            {
                throw new System.InvalidOperationException("This storage handler does not support multiple page datas");
            }

            long diskGroupID = StorageHandler.GetDiskgroupIDForStorage(_session, props);
            FileType fileType = props.SystemProperties.FileType;
            PageData pd = pageDataList[0];

            // Fills in the default extension when the caller set none, before the page data is
            // passed to the archival copy.
            if (string.IsNullOrEmpty(pd.GeneralProperties.Extension))
            {
                pd.GeneralProperties.Extension = this.DefaultExtensionString;
            }

            // The returned reference supplies the length, disk group, platter, relative path and
            // text encoding used in the page record below.
            StorageRef returnedInfo = Factory.GetArchival(_session).CopyPageToDiskgroup(diskGroupID, pd, fileType, props.DocumentProperties.TextEncoding);
            // A nonzero batch ID marks the page as created by TextGrabber, otherwise Native. For
            // example, BatchID 12 gives TextGrabber and 0 gives Native.
            DocumentPage dp = CoreDocumentPage.Create(_session, 0, returnedInfo.Length, returnedInfo.DiskgroupId,
                returnedInfo.LogicalPlatterId, 1, returnedInfo.RelativePath, props.BatchProperties.BatchID,
                (props.BatchProperties.BatchID != 0 ? PageCreation.TextGrabber : PageCreation.Native),
                fileType, returnedInfo.TextEncoding);

            // The copy can leave the stream positioned past its start, so it is rewound before the
            // pages are counted.
            pd.Stream.Seek(0, SeekOrigin.Begin);
            // PageCount holds the number of text pages parsed with the document type's settings
            // and the page's encoding, while the record itself still stands for one file.
            dp.PageCount = TextDocumentParser.GetPageCount(_session, props.DocumentProperties.DocumentType, pd.Stream, dp.TextEncoding);
            // Uses the rotation set for page index 0 when there is one, and otherwise keeps the
            // rotation the page already has.
            dp.Rotation = props.PageLayoutProperties.PageRotations.ContainsKey(0) ? props.PageLayoutProperties.PageRotations[0] : dp.Rotation;

            DocumentPageList pageList = new DocumentPageList();
            using (pageList.WritableContext())
            {
                pageList.Add(dp);
            }

            return pageList;
        }

        protected internal override DocumentPageList MigratePages(PageDataList pageDataList, DocumentStorageProperties props)
        {
            if (pageDataList.Count > 1)
            {
                throw new System.InvalidOperationException("This storage handler does not support multiple page datas");
            }

            // Only the first page of the existing rendition is read, and no data is copied, so the
            // new record points at that page's existing file.
            var currPage = props.DocumentProperties.Rendition.Pages[0];

            FileType fileType = props.SystemProperties.FileType;
            PageData pd = pageDataList[0];

            if (string.IsNullOrEmpty(pd.GeneralProperties.Extension))
            {
                pd.GeneralProperties.Extension = this.DefaultExtensionString;
            }

            // This is the same construction as in CreatePages, but the size, location, batch and
            // encoding come from the existing page.
            DocumentPage dp = CoreDocumentPage.Create(_session,
                0,
                currPage.Size,
                currPage.DiskgroupID,
                currPage.LogicalPlatterID,
                1,
                currPage.RelativePath,
                currPage.BatchID,
                currPage.BatchID != 0 ? PageCreation.TextGrabber : PageCreation.Native,
                fileType,
                currPage.TextEncoding);

            pd.Stream.Seek(0, SeekOrigin.Begin);
            dp.PageCount = TextDocumentParser.GetPageCount(_session, props.DocumentProperties.DocumentType, pd.Stream, dp.TextEncoding);
            dp.Rotation = props.PageLayoutProperties.PageRotations.ContainsKey(0) ? props.PageLayoutProperties.PageRotations[0] : dp.Rotation;

            DocumentPageList pageList = new DocumentPageList();
            using (pageList.WritableContext())
            {
                pageList.Add(dp);
            }

            return pageList;
        }
    }
}
