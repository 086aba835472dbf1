/*
 * Archives OLE documents and records each page's page count and rotation. CreatePages copies each
 * page data into the storage diskgroup. MigratePages instead points the new page entries at the
 * location of the existing rendition's first page without copying. Both then call setDocumentData,
 * which counts pages from the stream through the converter for the file type.
 */
using System;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Media;
using Meldanix.Core.PlatterManagement;
using Meldanix.Logging;
using Meldanix.Rendering.Convertors;

namespace Meldanix.Core
{
	/// <summary>
	/// Stores a document as an Microsoft OLE Document.
	/// </summary>
	public class OleActivePageStorageHandler : StorageHandler
	{
		/// <summary>
		/// Creates storage handler.
		/// </summary>
		/// <param name="session">The session.</param>
		public OleActivePageStorageHandler(Session session)
			: base(session)
		{
		}

		#region StorageHandler Implementation

		/// <summary>
		/// Each page data is copied through the archival service. A positive batch ID sets
		/// DequeueBatch and a positive offset sets Arranged; the size falls back to the stored
		/// length when the layout size is not positive.
		/// </summary>
		protected internal override DocumentPageList CreatePages(PageDataList pageDataList, DocumentStorageProperties props)
		{
			DocumentPageList pageList = new DocumentPageList();

			using (pageList.WritableContext())
			{
				IArchival archivalService = Factory.GetArchival(_session);
				long storageDiskgroupId = StorageHandler.GetDiskgroupIDForStorage(_session, props);
				FileType fileType = props.SystemProperties.FileType;

				foreach (PageData currentPageData in pageDataList)
				{
					currentPageData.GeneralProperties.Extension = GetExtension(currentPageData, fileType);
					StorageRef storageRef = archivalService.CopyPageToDiskgroup(storageDiskgroupId, currentPageData, fileType, props.DocumentProperties.TextEncoding);

					PageCreation creationFlags = 0;

					if (props.BatchProperties.BatchID > 0)
					{
						creationFlags |= PageCreation.DequeueBatch;
					}

					if (props.PageLayoutProperties.Offset > 0)
					{
						creationFlags |= PageCreation.Arranged;
					}

					DocumentPage pageToAdd = CoreDocumentPage.Create(_session, props.PageLayoutProperties.Offset, props.PageLayoutProperties.Size > 0 ? props.PageLayoutProperties.Size : storageRef.Length,
						storageRef.DiskgroupId, storageRef.LogicalPlatterId, 0, storageRef.RelativePath, props.BatchProperties.BatchID, creationFlags, fileType, storageRef.TextEncoding);

					setDocumentData(props, fileType, currentPageData, pageToAdd);
					pageList.Add(pageToAdd);
				}

				return pageList;
			}
		}

		protected internal override DocumentPageList MigratePages(PageDataList pageDataList, DocumentStorageProperties props)
		{
			// Every page built here reuses the first page's diskgroup, platter, path, offset and
			// batch, and also its size unless a positive layout size is given.
			DocumentPage sourcePage = props.DocumentProperties.Rendition.Pages[0];

			DocumentPageList pageList = new DocumentPageList();

			using (pageList.WritableContext())
			{
				FileType fileType = props.SystemProperties.FileType;

				foreach (PageData pd in pageDataList)
				{
					pd.GeneralProperties.Extension = GetExtension(pd, fileType);

					PageCreation creationFlags = 0;
					if (sourcePage.BatchID > 0)
					{
						creationFlags |= PageCreation.DequeueBatch;
					}

					if (sourcePage.Offset > 0)
					{
						creationFlags |= PageCreation.Arranged;
					}

					DocumentPage toAdd = CoreDocumentPage.Create(_session, sourcePage.Offset, 
                        props.PageLayoutProperties.Size > 0 ? props.PageLayoutProperties.Size : sourcePage.Size, 
                        sourcePage.DiskgroupID, sourcePage.LogicalPlatterID, 0, sourcePage.RelativePath, sourcePage.BatchID, creationFlags, fileType, sourcePage.TextEncoding);

					// reads the pagecount from the embedded file and stores it on the current page
					setDocumentData(props, fileType, pd, toAdd);
					pageList.Add(toAdd);
				}
			}

			return pageList;
		}

		/// <summary>
		/// Sets the pagecount and rotation of the given <c>DocumentPage</c> to the appropriate values.
		/// </summary>
		/// <param name="props">The storage properties of the doc being processed.</param>
		/// <param name="fileType">The <c>FileType</c> of the document being processed.</param>
		/// <param name="pd">The data of the document.</param>
		/// <param name="page">The <c>DocumentPage</c> to set information on.</param>
		private static void setDocumentData(DocumentStorageProperties props, FileType fileType, PageData pd, DocumentPage page)
		{
			// CSV data gets conversion properties with ConvertingCSV set; every other type passes
			// null properties to the converter.
			IConverter theConverter = ConverterFactory.GetConverter(fileType.DisplayType, fileType.FileTypeID);
			ConversionProperties properties = null;
			if (pd.GeneralProperties.Extension.Equals(ExtensionString.csv, StringComparison.OrdinalIgnoreCase))
			{
				properties = new ConversionProperties();
				properties.ConvertingCSV = true;
			}
			// If counting fails, the error goes to the error viewer and the page keeps a count of
			// 1 with PageCountCalculated false, so archival still continues.
			long pageCount = 1;
			bool pageCountCalculated = false;
			try
			{
				pageCount = theConverter.GetPageCount(pd.Stream, properties);
				pageCountCalculated = true;
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex);
			}
			page.PageCount = pageCount;
			page.PageCountCalculated = pageCountCalculated;
			// Only the rotation stored under key 0 is applied, to each page; without that key the
			// page keeps its existing rotation.
			page.Rotation = props.PageLayoutProperties.PageRotations.ContainsKey(0) ? props.PageLayoutProperties.PageRotations[0] : page.Rotation;
		}

		#endregion
	}
}
