/*
 * Describes one page of a document: the file location and document fields kept by DGFileInfo, plus
 * a page-level display type, file type, physical-file flag, core-document flag and batch number,
 * each set once by a constructor.
 */
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement
{
	/// <summary>
	/// Contains all pertinent information regarding a single page in a document.
	/// </summary>
	public class DGPageInfo : DGFileInfo
	{
		public DisplayType DisplayTypeID { get; private set; }
		public long FileTypeID { get; private set; }
		public bool UsesPhysicalFile { get; private set; }
		public bool IsCoreDocument { get; private set; }
		public long BatchNum { get; private set; }

		public DGPageInfo(DGFileID fileID, long offset, long size, long documentID, long documentTypeID, 
			DisplayType displayTypeID, long fileTypeID, bool usesPhysicalFile, bool isCoreDocument, long batchNum)
				: base(fileID, offset, size, documentID, documentTypeID)
		{
			DisplayTypeID = displayTypeID;
			FileTypeID = fileTypeID;
			UsesPhysicalFile = usesPhysicalFile;
			IsCoreDocument = isCoreDocument;
			BatchNum = batchNum;
		}

		/// <summary>
		/// Copies a page record: its DiskgroupID, LogicalPlatterID and RelativePath form the
		/// DGFileID. Equality still compares only the base file fields, not these page fields.
		/// </summary>
		public DGPageInfo(IDocumentPagePM page)
			: base(new DGFileID(page.DiskgroupID, page.LogicalPlatterID, page.RelativePath),
				page.Offset, page.Size, page.DocumentID, page.DocumentTypeID)
		{
			DisplayTypeID = page.DisplayType;
			FileTypeID = page.FileTypeID;
			UsesPhysicalFile = page.UsesPhysicalFile;
			IsCoreDocument = page.IsCoreDocument;
			BatchNum = page.BatchNum;
		}
	}
}
