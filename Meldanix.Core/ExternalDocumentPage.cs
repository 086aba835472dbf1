using Meldanix.Core.Compression;
namespace Meldanix.Core
{
    using System;
    using static Meldanix.Common.TempFileStorage;
    using Meldanix.Core.Data;
    using Meldanix.Core.License;
    using Meldanix.Data;
    using Meldanix.Logging;
    using FenteLor;
	using Microsoft.Extensions.Logging;

	/// <summary>
	/// ExternalDocumentPage provides a simple way to report back page size information on
	/// pages that are stored in an external application. This is a simple way to report
	/// back size information.
	/// </summary>
	internal class ExternalDocumentPage
		: DocumentPage
	{
		/// <summary>
		/// A TempFile used to store the contents of the page, if necessary.
		/// </summary>
		private TempFile _tempFile = null;

		/// <summary>
		/// Initializes a new instance of ExternalDocumentPage
		/// </summary>
		/// <param name="session">The current session</param>
		/// <param name="itemNum">The external item number</param>
		/// <param name="pageID">The external page ID</param>
		/// <param name="revisionID">The external rev ID</param>
		/// <param name="fileTypeID">The external file type ID</param>
		/// <param name="size">The size of the page</param>
		internal ExternalDocumentPage(
			Session session,
			long itemNum,
			long pageID,
			long revisionID,
			long fileTypeID,
			long size)
		{
			// Both the database-side fields and the working fields get the same external values,
			// so DB-prefixed and plain properties agree from the start.
			this.SessionObject = session;
			this.DBDocumentID = itemNum;
			this.DocumentID = itemNum;
			this.DBPage = pageID;
			this.Page = pageID;
			this.DBRevisionID = revisionID;
			this.RevisionID = revisionID;
			this.DBFileTypeID = fileTypeID;
			this.FileTypeID = fileTypeID;
			this.Size = size;

			// Set unnecessary information
			this.DiskgroupID = -1;
			// Offset has an override that always reads 0 and ignores writes, so this assignment
			// has no visible effect.
			this.Offset = 0;
		}

		/// <summary>
		/// Gets a DocumentPage object for the specified rendition at the location described
		/// by the given number.
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="rendition">The rendition</param>
		/// <param name="pageID">The page number</param>
		/// <returns>The document page</returns>
		public static DocumentPage GetDocumentPageForRendition(
			Session session,
			Rendition rendition,
			long pageID)
		{
			// Go through the pages because we need a ExternalDocumentPage instance
			DocumentPage retPage = null;
			// The page ID is a zero-based index into the rendition's pages. An ID at or past the
			// count yields null instead of throwing.
			if (pageID < rendition.Pages.Count)
			{
				// The guard above keeps the index below the page count, which is an int, so the
				// conversion stays in range.
				retPage = rendition.Pages[Meldanix.Common.OnBaseUtility.ConvertToInt32(pageID)];
			}

			return retPage;
		}

		/// <summary>
		/// Gets the number of pages in the external document rendition
		/// </summary>
		/// <param name="session">The current session</param>
		/// <param name="rendition">The rendition</param>
		/// <returns>Page count</returns>
		public static long GetPageCountForRendition(Session session, Rendition rendition)
		{
			// This is the count of page objects already loaded on the rendition, not a value read
			// from the external system.
			return rendition.Pages.Count;
		}

		/// <summary>
		/// Gets or sets the TempFile that stores the data for this page
		/// </summary>
		internal TempFile Data
		{
			get
			{
				return this._tempFile;
			}

			set
			{
				this._tempFile = value;
			}
		}

		#region DocumentPage Overrides
		/// <summary>
		/// Gets or sets the horizontal DPI of the page
		/// </summary>
		public override long HorizontalDPI
		{
			get
			{
				// The external system reports no resolution, so callers get 0 and cannot set one.
				return 0;
			}

			set
			{
				// Setting a value throws here, but several setters below silently ignore writes.
				// Callers that set every property generically must avoid the throwing ones.
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets or sets the vertical DPI of the page
		/// </summary>
		public override long VerticalDPI
		{
			get
			{
				return 0;
			}

			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets or sets the flip setting for this page
		/// </summary>
		public override PageFlip Flip
		{
			get
			{
				return PageFlip.None;
			}

			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets or sets the clockwise rotation for this page measured in degrees
		/// </summary>
		public override PageRotation Rotation
		{
			get
			{
				return PageRotation.None;
			}

			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets the text line count for this page
		/// </summary>
		public override long TextLineCount
		{
			get
			{
				return 0;
			}

			internal set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets or sets the logical platter ID for this page
		/// </summary>
		public override long LogicalPlatterID
		{
			get
			{
				// Platter, path, offset, batch and count setters swallow writes so the base class
				// can assign them during copying or loading without failing.
				return 0;
			}

			set
			{
				// Do nothing
			}
		}

		/// <summary>
		/// Gets or sets the relative path describing where this page resides on its platter
		/// </summary>
		public override string RelativePath
		{
			get
			{
				return string.Empty;
			}

			set
			{
				// Do nothing
			}
		}

		/// <summary>
		/// Gets the image type of this page
		/// </summary>
		public override ImageType ImageType
		{
			get
			{
				// MimeType is not available, so we have to return none.
				return ImageType.None;
			}
		}

		/// <summary>
		/// Gets or sets the compression algorithm for this page
		/// </summary>
		public override CompressionAgent CompressionMode
		{
			get
			{
				return CompressionAgent.None;
			}

			internal set
			{
				// Do nothing
			}
		}

		/// <summary>
		/// Gets or sets the offset position for this page
		/// </summary>
		public override long Offset
		{
			get
			{
				return 0;
			}

			set
			{
				// Do nothing
			}
		}

		/// <summary>
		/// Gets the unique index of this page within its batch
		/// </summary>
		public override long PhysicalPage
		{
			get
			{
				return 0;
			}

			internal set
			{
				// Do nothing
			}
		}

		/// <summary>
		/// Gets the unique batch identifier assigned to this page
		/// </summary>
		public override long BatchID
		{
			get
			{
				return 0;
			}

			internal set
			{
				// Do nothing
			}
		}

		/// <summary>
		/// Gets or sets the page count
		/// </summary>
		public override long PageCount
		{
			get
			{
				return 0;
			}

			set
			{
				// Do nothing
			}
		}

		/// <summary>
		/// Gets or sets a Boolean value that determines if this page is new
		/// </summary>
		public override bool IsNew
		{
			get
			{
				// The page is never reported as new or dirty, so save paths that check these flags
				// skip it.
				return false;
			}

			set
			{
				// Do nothing
			}
		}

		/// <summary>
		/// Gets or sets a Boolean value that determines if this page is dirty
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				return false;
			}

			set
			{
				// Do nothing
			}
		}
		#endregion DocumentPage Overrides

		#region Overrides
        /// <summary>
		/// Creates a copy of the ExternalDocumentPage object.
		/// </summary>
		/// <returns>
		/// A new ExternalDocumentPage cloned from this page.
		/// </returns>
		/// <remarks>
		/// Add to this method only if you add to the ExternalDocumentPage class!
		/// </remarks>
		public override object Clone()
		{
			// MemberwiseClone shares the temp file reference between the original and the clone.
			// Only the base data object is cloned deeply.
			ExternalDocumentPage thisClone = base.MemberwiseClone() as ExternalDocumentPage;
			// The data object is cloned so that edits to the clone's underlying record do not
			// reach the original page.
			thisClone.dataObject = base.dataObject.Clone() as itemdatapage;

			return thisClone;
		}
		#endregion Overrides
	}
}
