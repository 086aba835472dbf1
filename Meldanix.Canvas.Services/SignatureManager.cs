using System;
using System.IO;

using Meldanix.Core;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Signatures;
using Meldanix.Core.PDF.Datalogics;

using FenteLor;
using Meldanix.Types;
using Meldanix.Services;
using Meldanix.Core.FullText;

namespace Meldanix.Canvas.Services
{
	/// <summary>
	/// Provides ability to stamp PDFDIsmap and other PDF Renditions
	/// with images specified in MarkupImageFileAndInfoList objects, and then to create a rendition with the image-stamped
	/// PDF Document.
	/// </summary>
	public class SignatureManager
	{
		#region variables and constructor

		/// <summary>
		/// The session used for every lookup, privilege override and storage call made by this
		/// instance.
		/// </summary>
		private Meldanix.Core.Session _session;

		/// <summary>
		/// Initializes a new instance of this object with the specified HyPortal
		/// session.
		/// </summary>
		/// <param name="session">The HyPortal session</param>
		public SignatureManager(Meldanix.Core.Session session) { _session = session; }
		#endregion

		/// <summary>
		/// Creates a TIFF from the default rendition of the latest revision of the
		/// document specified by documentID.
		/// </summary>
		/// <param name="documentID">The document ID for which to create the TIFF.</param>
		/// <param name="dpi">The dpi of the resulting TIFF.  The dpi parameter is "out", and is passed back by this method.</param>
		/// <returns>The ID of the streamed file holding the TIFF, or an empty string.</returns>
		public string CreateTIFF( long documentID, out int dpi )
		{
			// Stays empty unless a new TIFF is pooled below, so callers get an empty string
			// otherwise.
			string streamedFileID = string.Empty;
			Meldanix.Core.Document doc = Meldanix.Core.Document.FromID( _session, documentID );

			// An out parameter must be set on every path, so dpi is zero unless the TIFF
			// conversion assigns it.
			dpi = 0;  

			// We process the PDFProcessor renditions of the document.
			Meldanix.Core.Rendition rendition;
			Meldanix.Core.Revision revision = null;

			// get the maximum rev of the document;
			long revisionID = doc.LatestRevisionID;

			// get the top revision of this document.
			IDisposable privOverride = 
				_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.EditRenditions);
			// The EditRenditions override only applies inside this block, so revision and
			// rendition lookups that need it must stay here.
			using( privOverride )
			{
				// A negative LatestRevisionID means there is no ID to search by, so the lookup is
				// skipped.
				if (revisionID > -1)
					revision = doc.Revisions.Find(revisionID);

				// Falls back to LatestRevision when the ID search is skipped or finds nothing.
				if (revision == null)
					revision = doc.LatestRevision;

				// The default rendition is read through Revisions by ID, so it comes from the same
				// revision that was just resolved.
				long defaultRenditionID = doc.Revisions[revision.ID].DefaultRendition.ID;

				rendition = doc.Revisions[revision.ID].Renditions[defaultRenditionID];
			}

			// we didn't find a TIFF file formatted PDFDIsmap rendition
			// so we will create one
			// it's possible that we didn't find one because there ARE no
			// PDFDIsmap renditions currently in the database.
			if (rendition != null)
			{
				Meldanix.Core.DocumentDataProvider provider = new DocumentDataProvider(_session);
				// Create a TIFF from the Highest Rev PDF rendition and add it to the Pool.
				StreamedFile newFile = new StreamedFile(PDFUtility.CreateTiffFromPDFRendition(_session, 
															rendition, out dpi).Stream);
				
				// Create a StreamedFile for this file. 
				StreamService.AddStreamedFileToPool(newFile);


                streamedFileID = newFile.Id.ToString();
			}

			return streamedFileID;
		}

		/// <summary>
		/// Stamps a PDF rendition with the specifed image files and mapping information.
		/// This method will apply the stamps and store the changes in a revision or a 
		/// new document depending upon the configuration of the document type. If 
		/// revisions are allowed, a revision is created; if revisions are not allowed 
		/// but new documents are allowed, a new document is created; if neither 
		/// revisions nor additional documents are allowed, the change is performed 
		/// as a document overwrite. The streamed files are removed from the pool 
		/// after this method is finished.
		/// </summary>
		/// <param name="streamedFiles">The list of streamed files from which to map the stamps.</param>
		/// <param name="rendition">The PDF rendition to be stamped.</param>
		/// <param name="stamps">The MarkupImageFileAndInfoList object containing the 
		/// image files & stamp info to apply to the specified rendition.</param>
		/// <param name="revisionComment">The revision comment to be applied if the docuemnt type supports revisions.</param>
		/// <returns>The ID of the document holding the stamped rendition.</returns>
		public long StampPDFRendition( StreamedFileList streamedFiles, Meldanix.Core.Rendition rendition, MarkupImageFileAndInfoList stamps, string revisionComment )
		{
			
			// Check if we are allowed to perform the desired action.
			Meldanix.Core.Document doc = rendition.Document;
			// Only the highest revision may be stamped, so a new revision or overwrite never
			// builds on stale content.
			if (rendition.RevisionID != doc.MaximumRevisionID)
				throw new NotSupportedException("The rendition being stamped must be of the highest revision of this document.");

			// Associate each item in streamedFiles with the appropriate info record based on
			//		fileID
			foreach(StreamedFile sfile in streamedFiles)
			{
				string key = sfile.Id.ToString();
				// Stamps are paired with uploaded files by comparing the stamp's FileID with the
				// streamed file ID as strings.
				MarkupImageFileAndInfo mifai = stamps.Find( delegate( MarkupImageFileAndInfo s ) { return s.FileID.CompareTo( key ) == 0; } );
				mifai.Stream = StreamService.GetStreamFromPool( key, StreamService.StreamingMode.Read );
				// The pooled stream is rewound so the stamping reads each image from its first
				// byte.
				mifai.Stream.Position = 0;
			}

			// Create a new rendition without commiting the stream to the database
			long returnID = rendition.DocumentID;

			// The false argument keeps the stamped PDF out of the database; the branches below
			// decide how it is stored.
			using (Meldanix.Core.PageData stampedPDF = PDFUtility.ApplyMarkupsToPDFRendition(
													_session, rendition, stamps, false))
			{
				Meldanix.Core.StorageProvider provider = new
					StorageProvider(_session);
				DocumentStorageProperties props = new
					DocumentStorageProperties();
				props.SystemProperties.FileType = Meldanix.Core.FileType.FromID(_session.DataSourceName, Meldanix.FileTypes.PDFRendition);
				props.DocumentProperties.Document = doc;
				props.DocumentProperties.DocumentType = doc.DocumentType;

				// Revisable takes precedence over CreateNewDocument; overwrite is used only when
				// neither option is set.
				if (doc.DocumentType.Options.Revisable)
				{
					props.DocumentProperties.Comment = revisionComment;
					// commit the stream to the database and add as a revision rendition
					provider.StoreRevision(stampedPDF, props);
				}
				else if (doc.DocumentType.Options.CreateNewDocument)
				{
					// The new document receives the source document's batch information and
					// keyword records, so it is indexed like the original.
					Meldanix.Core.BatchStorageUtility.ApplyBatchInformation(doc, props);
					props.KeywordProperties.KeywordRecords = doc.KeywordRecords;
					Meldanix.Core.Document newDoc = provider.StoreNewDocument(stampedPDF, props);
					// Only this branch changes the returned ID; revision and overwrite keep the
					// original document ID.
					returnID = newDoc.ID;
					Meldanix.Core.BatchStorageUtility.ProcessNewlyCreatedDocument(_session, doc, newDoc);
				}
				else
				{
					provider.StoreDocumentOverwrite(stampedPDF, props);
				}
			}

			// The pooled input files are released only after storage succeeds; an exception above
			// leaves them in the pool.
			StreamService.RemoveStreamedFileListFromPool(streamedFiles);

			//pass back the id of the document.
			return returnID;
			
		}
	}
}
