using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.PlatterManagement;
using Meldanix.Drawing;
using Meldanix.Rendering;
using Meldanix.Rendering.Common;

namespace Meldanix.Core
{
	/// <summary>
	/// Specialized <see cref="Meldanix.Core.StorageHandler"/> for storing CAD data.
	/// </summary>
	class CADDocumentStorageHandler : StorageHandler
	{
		/// <summary>
		/// Creates a CADDocumentStorageHandler
		/// </summary>
		/// <param name="session">Impersonating Session</param>
		public CADDocumentStorageHandler(Session session) : base(session)
		{
		}

		/// <summary>
		/// Creates the list of DocumentPages that refers to the File Type of CAD.
		/// <para>
		/// Files are stored on the disk in the format they are read.
		/// </para>
		/// </summary>
		/// <param name="pageDataList">File data collection</param>
		/// <param name="props">Default base DocumentStorageProperties object</param>
		/// <returns>List of assorted DocumentPages which correspond to the changes in the VOD and on disk</returns>
		protected internal override DocumentPageList CreatePages(PageDataList pageDataList,
			DocumentStorageProperties props)
		{
			// Only one page data is accepted because the whole file is stored as a single page.
			if (pageDataList.Count > 1)
			{
				throw new InvalidOperationException("This storage handler does not support multiple page datas");
			}

			DocumentPageList destinationPages = new DocumentPageList();
			using (destinationPages.WritableContext())
			{
				IArchival archive = Factory.GetArchival(_session);

				// The diskgroup is resolved once and reused for every page in the loop.
				long archivalDiskgroup = GetDiskgroupIDForStorage(_session, props);
				FileType docFileType = props.SystemProperties.FileType;
				foreach (PageData pageData in pageDataList)
				{
					// The extension is set before copying so the stored file is named with it.
					pageData.GeneralProperties.Extension = GetExtension(pageData, docFileType);
					StorageRef fileDataStorageRef = archive.CopyPageToDiskgroup(
						archivalDiskgroup, pageData, docFileType, props.DocumentProperties.TextEncoding);

					// Batch flag only for a positive batch id; Offset flag only for a positive
					// offset.
					PageCreation pageCreationFlags = (props.BatchProperties.BatchID > 0) ?
						PageCreation.Batch : 0;
					if (props.PageLayoutProperties.Offset > 0)
					{
						pageCreationFlags |= PageCreation.Offset;
					}

					// The assignment inside the call writes the stored length back into
					// props.PageLayoutProperties.Size, so later readers of props see the actual
					// file length.
					DocumentPage destPage = CoreDocumentPage.Create(
						_session, props.PageLayoutProperties.Offset, props.PageLayoutProperties.Size = fileDataStorageRef.Length,
						fileDataStorageRef.DiskgroupId, fileDataStorageRef.LogicalPlatterId, 0,
						fileDataStorageRef.RelativePath, props.BatchProperties.BatchID,
						pageCreationFlags, docFileType, fileDataStorageRef.TextEncoding);

					// Rotation for key 0 overrides the default; otherwise the page keeps the
					// rotation set by Create.
					destPage.Rotation = props.PageLayoutProperties
										  .PageRotations.ContainsKey(0)
											? props.PageLayoutProperties.PageRotations[0]
											: destPage.Rotation;

					destPage.PageCount = props.PageLayoutProperties.PageCount;
					destinationPages.Add(destPage);
				}

				// Returns inside the writable context, so the list leaves it when the using block
				// disposes.
				return destinationPages;
			}
		}

		/// <summary>
		/// Migrates the rendition data to the new file type.
		/// <para>(CAD --> CAD).  Not really much migrating to be done here.  The file type is already the
		/// same as the migration wishes, and therefore the DocumentPages are the same since the file data
		/// is already the same.  Therefore, just return the DocumentPages of the actual rendition, don't
		/// write to disk.</para>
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
