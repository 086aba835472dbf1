using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.PlatterManagement;
using Meldanix.Drawing;
using Meldanix.PDF;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using System.IO;

namespace Meldanix.Core
{
	/// <summary>
	/// Specialized <see cref="Meldanix.Core.StorageHandler"/> for storing and managing Image data
	/// </summary>
	class ImageStorageHandler : StorageHandler
	{
		/// <summary>
		/// Creates an ImageStorageHandler
		/// </summary>
		/// <param name="session">Impersonating Session</param>
		public ImageStorageHandler(Session session) : base(session)
		{
		}

		/// <summary>
		/// Default extension to use when not specified and not found by <see cref="Meldanix.Drawing.Image.FromStream(Stream)"/>
		/// </summary>
		protected internal override string DefaultExtensionString => ExtensionString.img;

		/// <summary>Invalid file types for image display type document.</summary>
		private static HashSet<ImageFileType> _invalidFileFormats = new HashSet<ImageFileType>
		{
			ImageFileType.None,
			ImageFileType.Bitmap,
			ImageFileType.WindowsConvertedFile,
			ImageFileType.WindowsMetaFile,
			ImageFileType.WordDocument,
			ImageFileType.WordPerfectDocument,
			ImageFileType.Excel,
			ImageFileType.PowerPoint,
			ImageFileType.Word,
			ImageFileType.WordPerfect,
			ImageFileType.Word2003,
			ImageFileType.Excel2003,
			ImageFileType.PowerPoint2003,
		};

		/// <summary>
		/// Files of these image file types are rejected for image display type documents by the
		/// base handler.
		/// </summary>
		protected override HashSet<ImageFileType> invalidFileFormats
		{
			get
			{
				return _invalidFileFormats;
			}
		}

		/// <summary>
		/// Builds a list of all DocumentPages of type Image that correspond to the image data 
		/// contained in a rendition.
		/// </summary>
		/// <param name="pageDataList">PageData collection</param>
		/// <param name="props">Default base DocumentStorageProperties object</param>
		/// <returns>List of DocumentPages corresponding to image data</returns>
		protected internal override DocumentPageList CreatePages(PageDataList pageDataList, DocumentStorageProperties props)
		{
			// Validates the page data before anything is copied to a diskgroup.
			verifyPageData(pageDataList, props);
			IArchival archive = Factory.GetArchival(_session);
			DocumentPageList destinationPages = new DocumentPageList();
			using (destinationPages.WritableContext())
			{
				int count = 0;
				long diskGroupID = GetDiskgroupIDForStorage(_session, props);

				FileType docFileType = props.SystemProperties.FileType;

				// Size is always set; Batch is added for any nonzero batch id, unlike the other
				// handlers which require a positive one.
				PageCreation pageCreationFlags = (props.BatchProperties.BatchID != 0) ?
						PageCreation.Batch | PageCreation.Size : PageCreation.Size;

				foreach (PageData pageData in pageDataList)
				{
					// count is 1-based per page data and is passed on for layout properties.
					count++;
					// A multi-page image yields one DocumentPage per frame, all pointing at the
					// same stored file with physical page i.
					long numPages = ImageUtilities.GetPageCount(pageData.Stream);
					pageData.GeneralProperties.Extension = GetExtension(pageData, docFileType);

					StorageRef pageDataStorageRef = archive.CopyPageToDiskgroup(
						diskGroupID, pageData, docFileType, props.DocumentProperties.TextEncoding);

					for (long i = 0; i < numPages; i++)
					{
						DocumentPage destPage = CoreDocumentPage.Create(
							_session, 0, pageDataStorageRef.Length, pageDataStorageRef.DiskgroupId,
							pageDataStorageRef.LogicalPlatterId, i, pageDataStorageRef.RelativePath,
							props.BatchProperties.BatchID, pageCreationFlags, docFileType, pageDataStorageRef.TextEncoding);

						getImageData(props, count, pageData, numPages, i, destPage);

						destinationPages.Add(destPage);
					}
				}
				return destinationPages;
			}
		}

		/// <summary>
		/// Migrates data to new document type (Image --> Image).
		/// <para>Does not write to disk, rather, returns the DocumentPages.</para>
		/// </summary>
		/// <param name="pageDataList">PageData collection</param>
		/// <param name="props">Default base DocumentStorageProperties object</param>
		/// <returns>List of DocumentPages corresponding to image data</returns>
		protected internal override DocumentPageList MigratePages(PageDataList pageDataList,
			DocumentStorageProperties props)
		{
			DocumentPageList sourcePages = props.DocumentProperties.Rendition.Pages;
			DocumentPageList destinationPages = new DocumentPageList();

			using (destinationPages.WritableContext())
			{
				int count = 0;

				FileType docFileType = props.SystemProperties.FileType;

				foreach (DocumentPage currentPage in sourcePages)
				{
					// Flags follow each source page's own batch id rather than the properties'
					// batch id.
					PageCreation pageCreationFlags = (currentPage.BatchID != 0) ?
						PageCreation.Batch | PageCreation.Size : PageCreation.Size;

					GetPageProperties props2 = new GetPageProperties();

					props2.GeneralProperties.DocumentPage = currentPage;
					count++;
					DocumentDataProvider  ddp = new DocumentDataProvider(_session);
					// The page data is read back so the frame count and image header can be taken
					// from the stored file.
					PageData pd = ddp.GetPage(props.DocumentProperties.Rendition, currentPage, props2);
					long numPages = ImageUtilities.GetPageCount(pd.Stream);
					pd.GeneralProperties.Extension = GetExtension(pd, docFileType);
					for (long i = 0; i < numPages; i++)
					{

						// Every frame reuses the source page's storage location, with frame i at
						// physical page offset i; no data is copied.
						DocumentPage destPage = CoreDocumentPage.Create(
							_session, 0, currentPage.Size, currentPage.DiskgroupID,
							currentPage.LogicalPlatterID, currentPage.PhysicalPage + i,
							currentPage.RelativePath, currentPage.BatchID, pageCreationFlags, docFileType, currentPage.TextEncoding);

						getImageData(props, count, pd, numPages, i, destPage);
						destinationPages.Add(destPage);
					}
					pd.Dispose();
				}
				return destinationPages;
			}
		}

		// Get page credentials (page count, resolution, height, width)
		private void getImageData(DocumentStorageProperties props, int count,
			PageData pd, long pageCount, long i, DocumentPage page)
		{
			// Each DocumentPage stands for one frame, so its own count is 1; Parent marks pages
			// from a multi-frame file.
			page.PageCount = 1;
			copySourceDocumentPageProperties(page, pd);
			SetPageLayoutProperties(page, props, count);
			page.Type = (pageCount > 1) ? PageType.Parent : PageType.Child;

			// Frame i is decoded only for its header; the image is disposed right after the values
			// are read.
			using (IImage image = Meldanix.Drawing.Image.FromStream(pd.Stream, 0, i, true,
				ImageUtilities.GetTiffHeaderInfoCacheItem(_session, page)))
			{
				// Get page properties (resolution, width and height in pixels)
				BITMAPINFOHEADER bmpHeader = image.GetBitmapInfoHeader();

				page.VerticalDPI = bmpHeader.YPelsPerMeter;
				page.HorizontalDPI = bmpHeader.XPelsPerMeter;
				page.Height = bmpHeader.Height;
				page.Width = bmpHeader.Width;
			}
		}

		/// <summary>
		/// Copies the current rendition pages and creates an appended pages list, to the bottom of the current rendition pages.
		/// The destination rendition's pages are used for the offset calculations.
		/// </summary>
		/// <param name="session">A user that is authorized to perform this action.</param>
		/// <param name="addPagesProps">The args used to create the page list.</param>
		/// <returns>The merged DocumentPageList, with the new pages already set to the appended to the bottom of the list.</returns>
		protected internal override DocumentPageList CopyAndAppendPages(Session session, CopyAndAddPagesProperties addPagesProps)
		{
			// The current pages are cloned so copying to the diskgroup does not change the
			// caller's list.
			DocumentPageList currentList = addPagesProps.CurrentRenditionPages.Clone() as DocumentPageList;

			IArchival archive = Factory.GetArchival(session);
			// The cloned pages are copied to the target diskgroup before merging, so the merged
			// list refers to the copies.
			archive.CopyDocumentPageListToDiskGroup(addPagesProps.DiskGroupID, currentList);

			// With AppendToBeginning the new pages go first; otherwise the copied current pages go
			// first and the new ones follow.
			DocumentPageList top = addPagesProps.AppendToBeginning ? addPagesProps.PagesToAdd : currentList;
			DocumentPageList bottom = addPagesProps.AppendToBeginning ? currentList : addPagesProps.PagesToAdd;

			using (top.WritableContext())
			{
				top.AddRange(bottom);
			}
			// The returned list is one of the inputs, extended in place, not a new list.
			return top;
		}

		/// <summary>
		/// Overwrites the rendition with the given image DocumentPages. Pages from other documents
		/// on another diskgroup are copied to the storage diskgroup.
		/// </summary>
		/// <param name="newDocumentPages">The new DocumentPages to store.</param>
		/// <param name="props">DocumentStorageProperties object</param>
		/// <returns>The original Rendition</returns>
		protected internal override Rendition StoreDocumentOverwrite(DocumentPageList newDocumentPages, DocumentStorageProperties props)
		{
			Rendition originalRendition = OverwriteChecks(props);

			// Case-insensitive keys of platter, diskgroup and path for every incoming page;
			// original pages matching one are kept on disk.
			HashSet<string> eliminationSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			// A zero batch id means none was supplied, so the document's batch id is used.
			if (props.BatchProperties.BatchID == 0)
			{
				props.BatchProperties.BatchID = originalRendition.Document.BatchID;
			}

			if (props.DocumentProperties.Rendition == null)
			{
				props.DocumentProperties.Rendition = originalRendition;
			}

			long diskgroupIDForStorage = GetDiskgroupIDForStorage(_session, props);

			int count = 0;
			DocumentPageList docPageList = new DocumentPageList();
			IArchival archive = Factory.GetArchival(_session);
			DocumentDataProvider ddp = new DocumentDataProvider(_session);
			GetPageProperties pageData = new GetPageProperties();
			pageData.GeneralProperties.ContentType = ContentType.TiffImage;

			foreach (DocumentPage page in newDocumentPages)
			{
				DocumentPage currentDocumentPage = page.Clone() as DocumentPage;
				// Every page must be of image display type; the first other page aborts before
				// anything is stored.
				if (currentDocumentPage.FileType.DisplayType != DisplayType.Image)
				{
					throw new InvalidOperationException(
						"Cannot assign document page to document. Page is not of image display type.");
				}
				// Only pages belonging to another document are moved; pages with no document id or
				// from this document keep their storage.
				if (currentDocumentPage.DocumentID!= 0
                    && (currentDocumentPage.DocumentID != originalRendition.DocumentID))
				{
					// Pages already on the storage diskgroup are reused without copying.
					if (currentDocumentPage.DiskgroupID != diskgroupIDForStorage)
					{
						pageData.ImageProperties.IgnoreRendering = props.DocumentProperties.IgnoreRendering;
						using (PageData newPageData = ddp.GetPage(currentDocumentPage.Rendition,
							currentDocumentPage, pageData))
						{
							StorageRef pageDataStorageRef = archive.CopyPageToDiskgroup(
								diskgroupIDForStorage, newPageData, originalRendition.FileType, props.DocumentProperties.TextEncoding);
							currentDocumentPage.DiskgroupID = pageDataStorageRef.DiskgroupId;
							currentDocumentPage.LogicalPlatterID = pageDataStorageRef.LogicalPlatterId;
							currentDocumentPage.RelativePath = pageDataStorageRef.RelativePath;
							currentDocumentPage.Size = pageDataStorageRef.Length;
						}
						// The copy is a file of its own, so physical page and offset restart at 0.
						currentDocumentPage.PhysicalPage = 0;
						currentDocumentPage.Offset = 0;
					}

					currentDocumentPage.BatchID = props.BatchProperties.BatchID;
				}

				currentDocumentPage.Rendition = originalRendition;
				currentDocumentPage.DocumentID = originalRendition.DocumentID;
				currentDocumentPage.RevisionID = originalRendition.RevisionID;
				currentDocumentPage.FileTypeID = originalRendition.FileTypeID;
				// Page numbers are 0-based in input order while layout properties use count + 1.
				currentDocumentPage.Page = count;

				// The key uses the original page, not the clone, so a page copied to another
				// diskgroup still protects its source file from deletion.
				eliminationSet.Add(string.Format("{0}-{1}-{2}",
						page.LogicalPlatterID.ToString(), page.DiskgroupID.ToString(), page.RelativePath));
				currentDocumentPage.IsNew = true;
				SetPageLayoutProperties(currentDocumentPage, props, count + 1);
				docPageList.Add(currentDocumentPage);
				count++;
			}

			// Original pages whose file is not reused by any incoming page are deleted after the
			// store.
			DocumentPageList replacedPages = new DocumentPageList();
			foreach (DocumentPage replacedPage in originalRendition.Pages)
			{
				if (!eliminationSet.Contains(string.Format("{0}-{1}-{2}",
					replacedPage.LogicalPlatterID.ToString(), replacedPage.DiskgroupID.ToString(),
					replacedPage.RelativePath)))	
				{
					replacedPages.Add(replacedPage);
				}
			}

			overwriteDocumentInternal(originalRendition, docPageList, replacedPages, props);

			return originalRendition;
		}

		/// <summary>
		/// Helper method to copy <see cref="Meldanix.Core.DocumentPage"/>-level properties from <see cref="Meldanix.Core.PageData"/>.
		/// </summary>
		/// <param name="page">Receives <see cref="Meldanix.Core.PageProperty"/> values</param>
		/// <param name="pd"><see cref="Meldanix.Core.PageProperty"/> value Source</param>
		protected void copySourceDocumentPageProperties(DocumentPage page, PageData pd)
		{
			page.IsBlank = pd.GeneralProperties.IsBlank;
			page.NeedsRescan = pd.GeneralProperties.DocumentNeedsRescan;
			page.AddPagesAfter = pd.GeneralProperties.AddPagesAfter;
			page.AddPagesBefore = pd.GeneralProperties.AddPagesBefore;
		}

		/// <summary>
		/// Stores a new rendition of image data to an existing rendition of a single file.
		/// Deletes old file from platter (to reclaim space, but can be made optional).
		/// </summary>
		/// <param name="pageDataList">The page data list to overwrite the rendition with.</param>
		/// <param name="props">
		/// CopyParentPages - These pages will be copied and merged with the current destination list,
		///  appended to the bottom of the list.
		/// </param>
		/// <returns>The original Rendition</returns>
		protected internal override Rendition StoreDocumentOverwrite(PageDataList pageDataList,
			DocumentStorageProperties props)
		{
			Rendition origRend = OverwriteChecks(props);
			// Only image renditions can be overwritten by this handler.
			if (origRend.FileType.DisplayType != DisplayType.Image)
			{
				throw new InvalidOperationException(
					string.Format("Cannot overwrite rendition. Rendition (display type [{0}]) is not image display type.",
					origRend.FileType.DisplayType));
			}
			if (props.BatchProperties.BatchID == 0)
			{
				props.BatchProperties.BatchID = origRend.Document.BatchID;
			}

			DocumentPageList newPages = CreatePages(pageDataList, props);

			// With CopyParentPages the new pages are numbered after the existing ones, e.g. 3
			// existing pages make the new ones start at 3.
			int start = props.DocumentProperties.CopyParentPages ?
				origRend.Pages.Count() : 0;

			foreach (DocumentPage dp in newPages)
			{
				dp.DocumentID = origRend.DocumentID;
				dp.RevisionID = origRend.RevisionID;
				dp.Rendition = origRend;
				dp.Page = start;
				start++;
			}

			DocumentPageList destPagesToDel = origRend.Pages;

			if (props.DocumentProperties.CopyParentPages)
			{
				// The copy runs with the Modify document type privilege check overridden, only for
				// the duration of this block.
				using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Modify))
				{
					CopyAndAddPagesProperties addPagesProps = new CopyAndAddPagesProperties
					{
						DiskGroupID = GetDiskgroupIDForStorage(_session, props),
						CurrentRenditionPages = origRend.Pages,
						PagesToAdd = newPages,
						AppendToBeginning = false
					};

					newPages = CopyAndAppendPages(_session, addPagesProps);
					//The old pages are kept in the new rendition, so none of them are deleted.
					destPagesToDel = new DocumentPageList();
				}
			}
			overwriteDocumentInternal(origRend, newPages, destPagesToDel, props);
			return origRend;
		}

		private void overwriteDocumentInternal(Rendition rend, DocumentPageList newPages,
			DocumentPageList pagesToDeleteFromDiskgroup, DocumentStorageProperties props)
		{
			// The rendition pages are replaced before storing, so the store writes the new list as
			// an update.
			rend.Pages = newPages;
			//Stores the pages to the current batch
			props.DocumentProperties.StorageType = StorageType.Update;
			StorageHandler.StoreDocument(_session, rend.Document, props);

			// Old page files are deleted only after the store succeeds; if it throws, nothing is
			// deleted.
			if (!props.DocumentProperties.PreserveUnusedPageDataAfterOverwrite)
			{
				foreach (DocumentPage docPage in pagesToDeleteFromDiskgroup)
				{
					// Each page is removed from every platter that holds it.
					Factory.GetDelete(_session).DeletePageFromAllPlatters(docPage, false);
				}
			}
		}
	}
}
