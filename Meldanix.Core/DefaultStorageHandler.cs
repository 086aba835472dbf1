using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Drawing;
using Meldanix.PDF;
using Meldanix.Core.PlatterManagement;

namespace Meldanix.Core
{
	/// <summary>
	/// Generic storage handler for storing files into OnBase platters
	/// </summary>
	public class DefaultStorageHandler : StorageHandler
	{
		/// <summary>
		/// Create a default storage handler
		/// </summary>
		/// <param name="session">Session</param>
		public DefaultStorageHandler(Session session) : base(session)
		{
		}

		/// <summary>
		/// Creates the list of DocumentPages that refers to the general FileType
		/// </summary>
		/// <param name="pageDataList">File data collection</param>
		/// <param name="props">Default base DocumentStorageProperties object</param>
		/// <returns>List of assorted DocumentPages which correspond to the changes in the VOD and on disk</returns>
		protected internal override DocumentPageList CreatePages(PageDataList pageDataList,
			DocumentStorageProperties props)
		{
			// Only one page data is accepted because the file is stored as a single page.
			if (pageDataList.Count > 1)
			{
				throw new InvalidOperationException("This storage handler does not support multiple page datas");
			}

			DocumentPageList destinationPages = new DocumentPageList();
			using (destinationPages.WritableContext())
			{
				IArchival archive = Factory.GetArchival(_session);

				long archivalDiskgroup = GetDiskgroupIDForStorage(_session, props);

				FileType docFileType = props.SystemProperties.FileType;

				foreach (PageData pageData in pageDataList)
				{
					pageData.GeneralProperties.Extension = GetExtension(pageData, docFileType);
					StorageRef fileDataStorageRef = archive.CopyPageToDiskgroup(
						archivalDiskgroup, pageData, docFileType, props.DocumentProperties.TextEncoding);

					PageCreation pageCreationFlags = (props.BatchProperties.BatchID > 0) ?
						PageCreation.Batch : 0;

					if (props.PageLayoutProperties.Offset > 0)
					{
						pageCreationFlags |= PageCreation.Offset;
					}

					// A positive Size from props is kept; otherwise the stored file length is
					// used, and props is left unchanged.
					DocumentPage destPage = CoreDocumentPage.Create(
						_session, props.PageLayoutProperties.Offset,
                        props.PageLayoutProperties.Size > 0 ? props.PageLayoutProperties.Size : fileDataStorageRef.Length,
						fileDataStorageRef.DiskgroupId, fileDataStorageRef.LogicalPlatterId, 0,
						fileDataStorageRef.RelativePath, props.BatchProperties.BatchID,
						pageCreationFlags, docFileType, fileDataStorageRef.TextEncoding);

					// Replace the new destPage rotation with the parent Page's rotation if it exists. If it doesn't,
					// use the default page rotation.
					destPage.Rotation = props.PageLayoutProperties
										  .PageRotations.ContainsKey(0)
											? props.PageLayoutProperties.PageRotations[0]
											: destPage.Rotation;

					destPage.PageCount = props.PageLayoutProperties.PageCount;
					destinationPages.Add(destPage);
				}

				return destinationPages;
			}
		}

		/// <summary>
		/// Refers to all pages of the same FileType.
		/// </summary>
		/// <param name="pageDataList">File data collection</param>
		/// <param name="props">Default base DocumentStorageProperties object</param>
		/// <returns>List of assorted DocumentPages which correspond to the changes in the VOD and on disk</returns>
		protected internal override DocumentPageList MigratePages(PageDataList pageDataList,
			DocumentStorageProperties props)
		{
			// Nothing is written to disk; the existing rendition pages are reused as they are.
			DocumentPageList pageList = new DocumentPageList();
			using (pageList.WritableContext())
			{
				foreach (DocumentPage page in props.DocumentProperties.Rendition.Pages)
				{
					pageList.Add(page);
				}
				return pageList;
			}
		}
	}
}
