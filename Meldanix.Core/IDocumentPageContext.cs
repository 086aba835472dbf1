/*
 * Describes one stored page of a document and how to read and save it: its stream, storage offset
 * and extension, size and DPI, rotation and flip, and its file, image and display types.
 * GetStreamForDocumentPage reports through its out parameter whether the stream is CRT accessible,
 * and that is the same flag GetOffsetForDocumentPage takes to pick the offset it returns.
 */
using System.IO;
using Meldanix.Common.Core;
using Meldanix.Drawing;
using DisplayType = Meldanix.DisplayType;
using PageFlip = Meldanix.PageFlip;
using PageRotation = Meldanix.PageRotation;

namespace Meldanix.Core
{
    public interface IDocumentPageContext
    {
        Stream GetStreamForDocumentPage(ISessionContext sessionContext, out bool isCRTAccessible);

		/// <summary>
		/// setColumns is params, so any number of column names, or none, can be passed.
		/// </summary>
		void SaveDocumentPage(ISessionContext sessionContext, params string[] setColumns);

        long HorizontalDPI { get; set; }
        long VerticalDPI { get; set; }
        long Page { get; }
        bool IsBlank { get; }
        bool NeedsRescan { get; }
        bool AddPagesAfter { get; }
        bool AddPagesBefore { get; }
		PageRotation Rotation { get; }
		PageFlip Flip { get; }
        string RelativePath { get; }
        bool IsCoreDocument { get; }
        bool IsCoreDocumentPage { get; }
        /// <summary>
        /// Takes the session context, so whether masks apply can differ between callers.
        /// </summary>
        bool DoIApplyImageMasks(ISessionContext sessionContext);
        Document Document { get; }
        long Offset { get; }
        FileType FileType { get; }
        ImageType ImageType { get; }
        TiffHeaderInfoCacheItem GetHeaderCache(ISessionContext sessionContext);

        /// <summary>
        /// Returns the offset of the document page.
        /// </summary>
        /// <param name="isStreamCRTAccessible">Whether the page stream has been determined to be CRT accessible.</param>
        /// <returns>The offset of the document page.</returns>
        long GetOffsetForDocumentPage(bool isStreamCRTAccessible);
        string GetExtensionForDocumentPage();
        bool IsMHT { get; }
        long PageCount { get; set; }
        bool PageCountCalculated { get; set; }
        long Width { get; set; }
        long Height { get; set; }
        long Size { get; set; }
        PageType Type { get; set; }
        DisplayType DisplayTypeID { get; }
        long FileTypeID { get; }
    }
}
