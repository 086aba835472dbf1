namespace Meldanix.Core.Scanning
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Threading.Tasks;
	using Meldanix.Common;
	using Meldanix.Common.Core;
	using Meldanix.Common.Core.Keywords;
	using Meldanix.Common.Core.Scanning;
	using Meldanix.Core.Batch;
	using Meldanix.Core.Batch.Routing;
	using Meldanix.Impersonation;
	using Meldanix.Keywords;
	using Meldanix.Logging;
	using Meldanix.Scanning.Messages;
	using Meldanix.Scanning.OnBase;
	using Meldanix.Scanning.Pipeline;
	using Meldanix.ServiceModel;
	using Meldanix.ServiceModel.Messages;
	using Meldanix.Types;
	using Guard = Meldanix.Common.Guard;
	using OnBase = Meldanix.Scanning.OnBase;
	using Keyword = Meldanix.Common.Core.Keywords.Keyword;
	using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
	using DocumentInfo = Meldanix.Scanning.Pipeline.DocumentInfo;

	/// <summary>
	/// Stores scanned pages into OnBase.
	/// </summary>
	public sealed class ScanAndSweepStorage
		: IFilter<IEnumerable<IPageInfo>, Message>, IDisposable
	{
		private DocumentInfo _currentDocumentInfo;
		private Document _currentDocument;
		private readonly Session _session;
		private readonly WindowsIdentityImpersonationHelper _identity;
		private readonly ScanQueue _scanQueue;
		private KeywordRecordList _lastKnownKeywordRecords;
		private long _batchID;
		private readonly bool _isEDMLicensed;
		private readonly ProcessStepSettings _importStepSettings;
		private DocumentPage _lastAppendedPage;
		private bool _previousPageHasUniqueBarCode;
		private int _previousTotalPageCount;
		private AppendAction _initialAppendAction;
		private Queue<RescanPageInfo> _rescanPageQueue;

		private const int MIN_PAGES_PER_STORAGE = 1;
		private const int MAX_PAGES_PER_STORAGE = 100;

		private readonly List<long> _currentDocumentStoredPageIDs = new List<long>();
		private readonly List<string> _currentDocumentFileNames = new List<string>();
		private readonly Dictionary<Document, List<long>> _pageIDsStoredByDocument = new Dictionary<Document, List<long>>();

		public ScanAndSweepStorage( Session session, WindowsIdentityImpersonationHelper identity, ScanQueue scanQueue, OnBase.ScanStart scanStart )
		{
			Guard.VerifyArgumentNotNull( session );
			Guard.VerifyArgumentNotNull( identity );
			Guard.VerifyArgumentNotNull( scanStart );

			_session = BackgroundSession.Connect( session );

			_identity = identity;
			_scanQueue = scanQueue;
			this.ScanStart = scanStart;
			_batchID = scanStart.BatchID;

			var licenseManager = License.LicenseManager.GetLicenseManager( _session.DataSourceName );
			_isEDMLicensed = licenseManager.IsProductLicenseAccessible( _session, ProductType.EnterpriseDocumentManagement );

			BatchDocumentStep indexProcessStepSettings = scanQueue?.CustomScanProcess == true
				? BatchDocumentStep.FromID( _session, scanStart.StepID, false )
				: null;
			_importStepSettings = new ProcessStepSettings( _scanQueue, indexProcessStepSettings );

			if( this.ScanStart.ScanOperation == OnBase.ScanOperation.Replace )
				using( _session.Security.OverrideDocumentQuerySecurityChecks() )
					_currentDocument = Document.FromID( _session, this.ScanStart.TargetDocumentID );
			else if( this.ScanStart.ScanOperation == OnBase.ScanOperation.Rescan )
				_rescanPageQueue = this.ScanStart.RescanPageQueue;
		}

		/// <summary>
		/// Disposes necessary resources.
		/// </summary>
		public void Dispose()
		{
			_session.Dispose();
		}

		public bool IsThreadSafe => false;

		public List<Rendition> StoredRenditions { get; } = new List<Rendition>();

		private readonly List<ScanningServicePage> _pendingPages = new List<ScanningServicePage>();

		/// <summary>
		/// The <see cref="BatchScan"/> in which to be displayed while the <see cref="DocumentReview"/>
		/// process occurs during import.
		/// </summary>
		public long BatchIDToBeDisplayedInDocReview { get; private set; }

		/// <summary>
		/// An indicator for the calling class to know if the system should display matching documents.
		/// </summary>
		public bool FindMatchingDocumentsOnCompletion { get; private set; }

		/// <summary>
		/// Gets a collection of the Document IDs and BatchIDs stored by the current work item. 
		/// </summary>
		public Dictionary<long, long> StoredDocIDsWithBatchIDs => 
			_pageIDsStoredByDocument.Keys.ToDictionary( doc => doc.ID, doc => doc.BatchID );

		private readonly Dictionary<long, List<string>> _storedDocIDsWithFilePaths = new Dictionary<long, List<string>>();

		/// <summary>
		/// Gets a collection of Dictionaries, <see cref="long"/> (containing Document IDs) and <see cref="List{string}"/> 
		/// (containing a collection of file paths).
		/// </summary>
		public IReadOnlyDictionary<long, List<string>> StoredDocIDsWithFilePaths => _storedDocIDsWithFilePaths;

		/// <summary>
		/// Gets the scan start properties for the scanning operation.
		/// </summary>
		public OnBase.ScanStart ScanStart { get; }

		Task<IEnumerable<Message>> IFilter<IEnumerable<IPageInfo>, Message>.ApplyAsync( IEnumerable<IPageInfo> pages )
		{
			using( _identity.Impersonate() )
			{
				var messages = new List<Message>();
				var messageTarget = new MessageForwarder<Message>( messages.Add );

				ApplyInternal( pages.Cast<ScanningServicePage>(), messageTarget );

				return Task.FromResult<IEnumerable<Message>>( messages );
			}
		}

		IEnumerable<Message> IFilter<IEnumerable<IPageInfo>, Message>.Complete()
		{
			using( _identity.Impersonate() )
			{
				var messages = new List<Message>();
				var messageTarget = new MessageForwarder<Message>( messages.Add );

				CompleteInternal( messageTarget );

				return messages;
			}
		}

		/// <summary>
		/// Discard any items that were scanned in during the scan operation and resets back to zero.
		/// </summary>
		/// <param name="session">The current active session.</param>
		public void DiscardAllScannedPages( Session session )
		{
			// The batch is closed first so that the documents in it can be deleted and the batch
			// purged if it ends up empty.
			CloseBatch();

			var batches = new Dictionary<long, BatchScan>();
			foreach( KeyValuePair<Document, List<long>> documentPair in _pageIDsStoredByDocument )
			{
				Document doc = documentPair.Key;
				List<long> storedPageIDs = documentPair.Value;

				if( doc == null )
					continue;

				BatchScan batch = null;
				if( doc.BatchID > 0 )
				{
					// Several documents can share a batch; it is loaded once and reused so all
					// deletions apply to the same instance before it is saved.
					if( batches.ContainsKey( doc.BatchID ) )
						batch = batches[doc.BatchID];
					else
					{
						using( session.Security.OverrideBatchQuerySecurityChecks() )
							batch = BatchScan.FromID( session, doc.BatchID );

						batches.Add( doc.BatchID, batch );
					}
				}

				Rendition currentRendition;
				using( session.Security.OverrideDocumentTypePrivilegeChecks( new List<DocumentPrivilege> { DocumentPrivilege.Renditions, DocumentPrivilege.Versions } ) )
					currentRendition = doc.DefaultRenditionOfLatestRevision;

				bool batchWasPurged = false;

				// If the pages stored for this doc equal the
				// amount of pages in the doc's rendition, the
				// entire doc was scanned in by this work item.
				if( currentRendition.Pages.Count <= storedPageIDs.Count && batch != null )
				{
					// Delete the document from the batch
					using( session.Security.OverrideClientPrivilegeChecks( ClientPrivilege.DeleteBatches ) )
					using( session.Security.OverrideClientPrivilegeChecks( ClientPrivilege.ModifyBatches ) )
					{
						batch.DeleteBatchDocument( doc.ID );
						// Attempt to purge the batch
						batchWasPurged = batch.PurgeIfEmpty();
					}
					// If there are still documents in the batch,
					// the batch will NOT be purged, but the doc
					// will be deleted.  We will need to save
					// the batch if this is the case.
				}
				// If the doc still exists in its entirety
				// (aka, was a page or group of pages appended),
				// delete the pages from the document revision or rendition.
				else if( storedPageIDs.Count > 0 )
				{
					long firstPage = storedPageIDs.First();
					long lastPage = storedPageIDs.Last();

					var pageRange = PageRangeSet.FromPageRange( firstPage, lastPage );

					using( session.Security.OverrideDocumentTypePrivilegeChecks( DocumentPrivilege.Modify ) )
					using( session.Security.OverrideDocumentTypeOverwriteConfiguration() )
					{
						// A rendition on a revision above 0 is edited through a new revision with
						// a discard comment; otherwise pages are removed from the rendition
						// itself.
						if( currentRendition.RevisionID > 0 )
							StorageHandler.DeletePagesFromRevision( session, currentRendition, pageRange, Localization.Strings.GetString( "STR_ADDITIONAL_SCANNED_PAGES_DISCARDED" ) );
						else
							StorageHandler.DeletePagesFromRendition( session, currentRendition, pageRange, null );
					}
				}

				// A purged batch no longer exists, so saving it is skipped.
				if( !batchWasPurged )
					batch?.Save();
			}
		}

		/// <summary>
		/// Check if user is Rescanning a Revisable document or not.
		/// </summary>
		/// <returns>True/False.</returns>
		private bool IsDocumentRescannedAndRevisable()
		{
			if( this.ScanStart.ScanOperation == OnBase.ScanOperation.Rescan )
			{
				// Returns true if any document targeted by the rescan queue has a revisable type,
				// so the check covers documents later in the queue too.
				IEnumerable<long> documentIDs = _rescanPageQueue.Select( page => page.DocumentID ).Distinct();

				using( _session.Security.OverrideDocumentQuerySecurityChecks() )
					foreach( long docId in documentIDs )
					{
						Document document = Document.FromID( _session, docId );

						if( document?.DocumentType?.IsRevisable == true )
							return true;
					}
			}

			return false;
		}

		private void DiscardCurrentDocument()
		{
			_currentDocumentInfo = null;
			_currentDocument = null;

			_lastAppendedPage = null;

			// Clearing both lists here matters: the break-every-file check compares incoming file
			// names against _currentDocumentFileNames, so stale names would force a document break
			// on the next page.
			_currentDocumentStoredPageIDs.Clear();
			_currentDocumentFileNames.Clear();
		}

		private void ApplyInternal( IEnumerable<ScanningServicePage> servicePages, ISyncMessageTarget<Message> messageTarget )
		{
			Guard.VerifyArgumentNotNull( servicePages, "servicePages" );
			Guard.VerifyArgumentNotNull( messageTarget, "messageTarget" );

			foreach( ScanningServicePage servicePage in servicePages )
			{
				// Ensures one file is stored per document or separate doc.
				// Otherwise each page is individully stored for some reason.
				servicePage.Document = servicePage.Document ??
					_currentDocumentInfo ??
					DocumentInfo.CreateNew( servicePage );

				if( servicePage.ShouldDeleteLastDocument )
				{
					// Pending pages of the cancelled document are dropped without being stored.
					DisposeAndClear( _pendingPages );

					// Deletes all the previously entered pages because a user has
					// cancelled the document they tried to enter.
					if( _currentDocument != null )
					{
						using( _session.Security.OverrideBatchQuerySecurityChecks() )
						{
							// Only pages already stored for the current document need deleting;
							// its IDs are reported as deleted before the document itself, using
							// the first stored page ID as the document reference.
							BatchScan batch = BatchScan.FromID( _session, _currentDocument.BatchID );
							using( _session.Security.OverrideClientPrivilegeChecks( ClientPrivilege.DeleteBatches ) )
							using( _session.Security.OverrideClientPrivilegeChecks( ClientPrivilege.ModifyBatches ) )
								batch?.DeleteBatchDocument( _currentDocument.ID );
						}

						if( _currentDocumentStoredPageIDs.Any() )
						{
							long firstStoredPageID = _currentDocumentStoredPageIDs.First();
							messageTarget.SendRange( _currentDocumentStoredPageIDs.Select( pageID => new PageDeletedByUserMessage( pageID ) ) );
							messageTarget.Send( new DocumentDeletedByUserMessage( firstStoredPageID ) );
						}
					}

					DiscardCurrentDocument();
				}

				ScanFormat scanFormat = ScanFormat.GetScanFormatByID( _session, servicePage.ScanFormatID );

				bool oneDocPerSubFolder = 
					ScanStart.AcquisitionMode == AcquisitionMode.ScanFromDisk &&
					_scanQueue?.OneDocPerSubFolder == true;

				// A document break happens when the page belongs to a different document than the
				// current one, or when the scan format breaks on every file and this page comes
				// from a different file than the pending or already stored pages. Sweeping with
				// one document per sub-folder turns off the per-file break.
				if( ( !ReferenceEquals( _currentDocumentInfo, servicePage.Document ) && 
					_currentDocumentInfo != null && servicePage.Document != null ) ||
					( scanFormat?.BreakEveryFile == true && !oneDocPerSubFolder &&
					( _pendingPages.Any( pendingPage => pendingPage.OriginalFileName != servicePage.OriginalFileName ) ||
					_currentDocumentFileNames.Any( f => f != servicePage.OriginalFileName ) ) ) )
				{
					// Pending pages belong to the previous document and must be stored before the
					// current document is discarded, or they would be attached to the next one.
					if( _pendingPages.Any() )
					{
						StorePages( ref _currentDocument, _pendingPages, messageTarget );
						DisposeAndClear( _pendingPages );
					}
					DiscardCurrentDocument();
				}

				// Append pages based on barcode occurrence
				if( _importStepSettings.BarcodeAppendMatches && ( servicePage.HasUniqueBarCodes || _previousPageHasUniqueBarCode ) )
				{
					// If pending pages exist, it should be stored and disposed before adding the next unique BarCode page
					if( _pendingPages.Any() )
					{
						StorePages( ref _currentDocument, _pendingPages, messageTarget );
						DisposeAndClear( _pendingPages );
						_previousPageHasUniqueBarCode = false;
					}

					if( servicePage.HasUniqueBarCodes )
						if( StringUtils.IsNotNullOrEmpty( servicePage.UniqueBarCodeKeyTypeNames ) )
							_previousPageHasUniqueBarCode = true;
				}

				if( !servicePage.IsMarkedForDeletion )
				{
					// Keyword records carry forward: a page without keyword records keeps the last
					// known set, so later pages of a document are indexed with the keywords seen
					// earlier.
					_lastKnownKeywordRecords = GetKeywordRecords( _session, servicePage ) ?? _lastKnownKeywordRecords;
					_currentDocumentInfo = servicePage.Document;

					_pendingPages.Add( servicePage );
				}
				else
				{
					// Keeping this in to log QueueUp and QueueDown actions.
					messageTarget.SendRange( servicePage.Messages );
				}

				// Storage is chunked at MAX_PAGES_PER_STORAGE pages; with 250 pages for one
				// document, two stores of 100 run inside the loop and the remaining 50 are stored
				// after it.
				if( _pendingPages.Count >= MAX_PAGES_PER_STORAGE )
				{
					StorePages( ref _currentDocument, _pendingPages, messageTarget );
					DisposeAndClear( _pendingPages );
				}
			}

			// When rescanning a revisable document, leftover pages are held until
			// CompleteInternal, so the replacements go into fewer revision edits instead of one
			// per call.
			if( _pendingPages.Count >= MIN_PAGES_PER_STORAGE && !IsDocumentRescannedAndRevisable() )
			{
				StorePages( ref _currentDocument, _pendingPages, messageTarget );
				DisposeAndClear( _pendingPages );
			}
		}

		private void CompleteInternal( ISyncMessageTarget<Message> messageTarget )
		{
			if( _pendingPages.Any() )
			{
				StorePages( ref _currentDocument, _pendingPages, messageTarget );
				DisposeAndClear( _pendingPages );
			}

			// An explicit batch wins; otherwise review can only show a batch when every stored
			// document landed in the same one, and 0 means none.
			if( _batchID > 0 )
				this.BatchIDToBeDisplayedInDocReview = _batchID;
			else
			{
				IEnumerable<long> batchIDs = this.StoredDocIDsWithBatchIDs.Values.Distinct();

				if( batchIDs.Count() == 1)
					this.BatchIDToBeDisplayedInDocReview = batchIDs.First();
				else
					this.BatchIDToBeDisplayedInDocReview = 0;
			}

			// Only an import closes the batch; replace and rescan operations work against existing
			// documents and leave the batch open.
			if( this.ScanStart.ScanOperation == OnBase.ScanOperation.Import )
			{
				BatchScan batchScan = CloseBatch();
				if( batchScan != null )
					messageTarget.Send( new BatchCompletedMessage( batchScan.ID, batchScan.Name ) );
			}

			// _currentDocumentInfo and _lastAppendedPage are not reset here, unlike
			// DiscardCurrentDocument.
			_currentDocument = null;
			_currentDocumentStoredPageIDs.Clear();
			_currentDocumentFileNames.Clear();
		}

		/// <summary>
		/// Every page is disposed before the list is cleared, because each pending page may hold an
		/// open data stream.
		/// </summary>
		private static void DisposeAndClear<T>( IList<T> collection ) where T : IDisposable
		{
			foreach( T page in collection )
				page?.Dispose();

			collection.Clear();
		}

		/// <summary>
		/// Cleans up after a batch scan operation.
		/// </summary>
		private BatchScan CloseBatch()
		{
			BatchScan batch = null;
			if( _batchID > 0 )
			{
				using( _session.Security.OverrideBatchQuerySecurityChecks() )
				{
					batch = BatchScan.FromID( _session, _batchID );
				}
			}

			if( batch != null )
			{
				// The batch name may contain "%#", which is replaced by the batch ID, so a name
				// like "Scan %#" for batch 42 becomes "Scan 42".
				if( String.IsNullOrEmpty( batch.Name ) )
					batch.AutoName();
				batch.Name = batch.Name.Replace( "%#", batch.ID.ToString() );

				batch.Close();

				if( this.ScanStart.ScanMode == OnBase.ScanMode.FullIndex )
				{
					batch.WasFullIndex = true;
					batch.Save();
				}

				// The batch was stored with LockBatch set; the lock is released here so later
				// steps can open it.
				LockableItem ignored;
				if( batch.IsLocked( LockType.Batch, out ignored ) )
					batch.TryUnlock( LockType.Batch );

				// An empty batch is purged and null is returned, so no completion message is sent
				// for it.
				if( batch.PurgeIfEmpty( false ) )
					batch = null;
			}
			return batch;
		}

		/// <summary>
		/// Resolves the target page number based on the relative page number and the insertion position.
		/// </summary>
		/// <remarks>
		/// The specified <paramref name="relativePage"/> represents a revision or rendition page number, 
		/// typically 0-indexed. Passing <c>0</c> is the same as passing <c>1</c>.
		/// </remarks>
		/// <param name="sourceRendition">The rendition to be inserted </param>
		/// <param name="relativePage">The rendition page number for which to find a page for insertion.</param>
		/// <param name="position">The desired location for insertion.</param>
		/// <returns>The new target page number.</returns>
		private static long ResolveTargetPageNumber( Rendition sourceRendition, long relativePage, ListInsertionPosition position )
		{
			Guard.VerifyArgumentNotNull( sourceRendition, "sourceRendition" );
			Guard.VerifyArgumentGreaterThanEqualZero( relativePage, "relativePage" );
			switch( position )
			{
				// Logically, inserting at the beginning would always occur
				// before the specified page number (1-indexed); ignore the
				// provided relative page.
				case ListInsertionPosition.Beginning:
					return 0;
				// Logically, inserting at the end would always occur after
				// the specified page number (1-indexed); ignore the provided
				// relative page.
				case ListInsertionPosition.End:
					return sourceRendition.Pages.Count;
				// Due to 0-indexing, "Before" with a 0 relative page is
				// treated the same as just inserting at the beginning.
				case ListInsertionPosition.Before:
					return relativePage;
				case ListInsertionPosition.After:
					return relativePage + 1;
				default:
					throw new NotSupportedException( String.Format( "Unknown position: {0}", position ) );
			}
		}

		/// <summary>
		/// Stores the pages and send the affected message for each stored page.
		/// </summary>
		/// <param name="currentDocument">Document being built</param>
		/// <param name="pages">The pages being processed.</param>
		/// <param name="messageTarget">The object receiving the messages.</param>
		private void StorePages( ref Document currentDocument, IReadOnlyCollection<ScanningServicePage> pages, ISyncMessageTarget<Message> messageTarget )
		{
			if( !pages.Any() )
				return;

			TraceLogWriter.Write( String.Format( "About to store {0} pages", pages.Count ) );

			// Rescans replace specific pages through StoreRescannedPages and skip the normal
			// store-or-append path entirely.
			if( ScanStart.ScanOperation == OnBase.ScanOperation.Rescan )
			{
				StoreRescannedPages( pages, messageTarget );
				return;
			}

			StorageActionProperties props = BuildStorageActionProperties( pages );

			if( currentDocument != null )
			{
				// Append pages if criterias are met
				if( _importStepSettings.BarcodeAppendEntireDocument ||
					!_importStepSettings.BarcodeAppendMatches ||
					pages.All( page => !page.HasUniqueBarCodes ) )
						ApplyDocument( currentDocument, props );
			}

			// The rendition is captured before storing so that the insertion point of an
			// AppendRevision can be resolved against the page count before the append.
			Rendition currentRendition = currentDocument?.LatestRevision?.Renditions[props.FileType.ID];

			Document resultDocument;

			StorageAction resultAction;

			AppendAction appendAction;

			long numPagesStored;
			// A document type ID of 0 also skips document query security checks, so storage can
			// proceed with the unindexed type.
			using( props.DocType.ID == 0 ? _session.Security.OverrideDocumentQuerySecurityChecks() : null )
			using( _session.Security.OverrideKeywordSecurityChecks() )
			using( _session.Security.OverrideDocumentTypePrivilegeChecks( DocumentPrivilege.Create ) )
			using( _session.Security.OverrideDocumentTypeOverwriteConfiguration() )
			using( var documentData = new PageDataList() )
			{
				documentData.AddRange( pages.Select( page => new PageData( page.OpenDataStream(), page.FileExtension ) ) );
				StorageProvider.StoreDocumentBasedOnStorageAction( _session, props, documentData, out appendAction, out resultAction, out numPagesStored, out resultDocument );
			}
			// _initialAppendAction remembers the first append mode seen and decides later how
			// stored pages are located for files swept from disk.
			if( appendAction == AppendAction.AppendDocument )
				_initialAppendAction = AppendAction.AppendDocument;

			foreach( ScanningServicePage page in pages )
			{
				messageTarget.SendRange( page.Messages );
				if( resultDocument != null )
				{
					// When pages land in a document other than the current one through an append,
					// an AppendPagesMessage is sent for each page so the caller learns the target
					// name and batch.
					if( currentDocument?.ID != resultDocument?.ID &&
						( resultAction == StorageAction.AppendRevision ||
						resultAction == StorageAction.AppendRendition ) )
					{
						// Can we assume that target document is the resultDocument and the pages will get appended to it?
						// There is a possibility for the pages to be appended to a different file or document, however
						// The qscan file would have already changed, and therefore we cannot figure out its new file name.
						messageTarget.Send( new AppendPagesMessage( page.PageNumber, resultDocument.Name, resultDocument.BatchID ) );
					}
				}

				// We need to construct a list of the parameter "pageIdsToDelete" for the DeletePagesFromXXX
				// functions.  In order to do that, we'll need to keep track of the page ids separately.
				// That'll also help facilitate a rollback.
				// If the pages will not be appended -OR- the pages are not supposed to be appended, store it.
				if( !props.AppendedOnUniqueBarCode || props.UniqueBarCodeAppendType != BarCodeUniqueAppendType.Page )
				{
					currentDocument = resultDocument;
					_currentDocumentStoredPageIDs.Add( page.PageNumber );
					if( !_currentDocumentFileNames.Contains( page.OriginalFileName ) )
						_currentDocumentFileNames.Add( page.OriginalFileName );
				}
			}

			if( currentDocument != null )
			{
				// The batch created by the first import is reused by every later storage call
				// because BuildStorageActionProperties sets CreateBatch only while _batchID is 0
				// or less.
				if( resultAction == StorageAction.Import )
					_batchID = currentDocument.BatchID;

				// Once true, the flag stays set; only an import can turn it on.
				if( !this.FindMatchingDocumentsOnCompletion &&
					resultAction == StorageAction.Import )
				{
					this.FindMatchingDocumentsOnCompletion = _isEDMLicensed &&
						currentDocument.Status == DocumentStatus.Default &&
						currentDocument.DocumentType.IsRevisable &&
						_importStepSettings.CheckPreviousRevision &&
						!_importStepSettings.AppendMatchingDocuments;
				}

				// After a document has been stored, since the barcode search criterias are
				// 'keywords' (not full-text), the document has to be re-indexed.  This is
				// done by reindexing all the keywords.
				if( _lastKnownKeywordRecords?.Count > 0 &&
					!_lastKnownKeywordRecords.Keywords.Equals( currentDocument.KeywordRecords.Keywords ) )
				{
					var keywordProps = new DocumentStorageProperties
					{
						StorageOptions = GetStorageOptions( currentDocument.Status )
					};

					// We must update all keyword records, not just those with the last known change, because
					// the keywords being sent with the property bag have not been created.  When the properly
					// sets keywords on the document record, it'll update the keywords table for that keyword
					// record (based on the presence of kw.ID value != 0).
					currentDocument.MergeKeywordRecords( _lastKnownKeywordRecords );
					StorageHandler.StoreKeywordsOnDocument( _session, currentDocument, keywordProps );
				}
			}

			// The following branches work out which rendition pages the current call created, so
			// each source page can be paired with its stored page in ReportPagesStored.
			if( resultDocument != null )
			{
				List<DocumentPage> storedPages = new List<DocumentPage>();
				Rendition storedRendition;

				using( _session.Security.OverrideDocumentTypePrivilegeChecks( new List<DocumentPrivilege> { DocumentPrivilege.Renditions, DocumentPrivilege.Versions } ) )
				{
					// Populate our collection of stored pages with the pages we just added
					storedRendition = resultDocument.LatestRevision.Renditions[props.FileType.ID] ?? resultDocument.LatestRevision.DefaultRendition;
					if( appendAction == AppendAction.AppendPage )
					{
						_initialAppendAction = AppendAction.AppendPage;
						if( ScanStart.AcquisitionMode == OnBase.AcquisitionMode.ScanFromDisk )
						{
							// When appending pages from files on disk, the page count can differ
							// from the source pages count, because one file may hold several
							// pages; numPagesStored is used instead.
							storedPages = storedRendition.Pages.Take( (int)numPagesStored ).ToList();
							_previousTotalPageCount = storedRendition.Pages.Count;
						}
						else
							storedPages = storedRendition.Pages.Take( pages.Count ).ToList();
					}
					else if( ScanStart.AcquisitionMode == OnBase.AcquisitionMode.ScanFromDisk )
					{
						if( storedRendition.RevisionID > 0 )
						{
							// For a revision above 0, the new pages are those beyond the page
							// count of the previous committed revision, for example 5 old and 8
							// now gives the last 3 pages.
							int pagesStored = resultDocument.GetRenditionForRevision( storedRendition.RevisionID - 1, storedRendition.FileTypeID ).Pages.Count;
							storedPages = storedRendition.Pages.Skip( pagesStored ).ToList();
						}
						else if( _initialAppendAction == AppendAction.AppendDocument )
						{
							// On the first store appended to a document, the new pages are taken
							// from the end, skipping the count minus numPagesStored minus 1. Later
							// stores use the difference from _previousTotalPageCount, for example
							// 12 pages now after 9 before gives the last 3.
							if( storedRendition.Pages.Count > numPagesStored + 1 && _pageIDsStoredByDocument.Count == 0 )
							{
								int pagesStored = storedRendition.Pages.Count - (int)( numPagesStored + 1 );
								storedPages = storedRendition.Pages.Skip( pagesStored ).ToList();
								_previousTotalPageCount = storedRendition.Pages.Count;
							}
							else
							{
								int pagesStored = storedRendition.Pages.Count - _previousTotalPageCount;
								_previousTotalPageCount = storedRendition.Pages.Count;
								storedPages = storedRendition.Pages.Skip( storedRendition.Pages.Count - pagesStored ).ToList();
							}
						}
						else if( _initialAppendAction == AppendAction.AppendPage )
						{
							if( _pageIDsStoredByDocument.Count > 0 )
							{
								long pagesStored = storedRendition.Pages.Count - _previousTotalPageCount;
								// Page numbers are chosen as the range from numPagesStored plus 1
								// minus the newly added count, up to but not including start plus
								// that count.
								long startPageID = ( numPagesStored + 1 ) - pagesStored;
								long endPageID = startPageID + pagesStored;
								storedPages = storedRendition.Pages.Where( page => page.Page >= startPageID && page.Page < endPageID ).ToList();
								_previousTotalPageCount = storedRendition.Pages.Count;
							}
						}
						else
						{
							Document document = _pageIDsStoredByDocument.Keys.SingleOrDefault( doc => doc.ID == storedRendition.DocumentID );
							if( document != null )
								storedPages = storedRendition.Pages.Skip( _pageIDsStoredByDocument[document].Count ).ToList();
							else
								storedPages = storedRendition.Pages.ToList();
						}
					}
					else
					{
						// For scanned pages, the default guess is the last pages.Count pages of
						// the rendition; it is overridden for a document already partly stored
						// here or for an append at a resolved position.
						long startPageID = Math.Max( 0, storedRendition.Pages.Count - pages.Count );
						long endPageID = storedRendition.Pages.Max( page => page.Page );

						// Did this page request come after a document that we stopped on in the middle ?
						Document document = _pageIDsStoredByDocument.Keys.SingleOrDefault( doc => doc.ID == storedRendition.DocumentID );
						if( document != null &&
							_pageIDsStoredByDocument[document].Count > 0 &&
							_initialAppendAction != AppendAction.AppendPage )
						{
							// Continuing a document stopped midway: the new pages follow the
							// highest page number stored so far for it.
							startPageID = _pageIDsStoredByDocument[document].Max() + 1;
							endPageID = startPageID + pages.Count - 1;
						}
						else if( resultAction == StorageAction.AppendRevision && currentRendition != null )
						{
							// Successive appends continue right after the last appended page; the
							// first append uses the scan start's relative page and insertion
							// position.
							startPageID = _lastAppendedPage?.Page + 1 ??
								ResolveTargetPageNumber( currentRendition,
									ScanStart.RelativePageNumber,
									(ListInsertionPosition)ScanStart.InsertionPosition );
							endPageID = startPageID + pages.Count - 1;
						}

						storedPages = storedRendition.Pages.Where( page => page.Page >= startPageID && page.Page <= endPageID ).ToList();

						// The count of stored pages must equal the count of source pages,
						// otherwise the page messages would pair up wrongly.
						RContract.Assert<InvalidOperationException>( () => storedPages.Count == pages.Count );
					}
				}

				if( resultAction == StorageAction.AppendRevision ||
					resultAction == StorageAction.AppendRendition )
					// If pages were appended to a non-unique barcode document, then do not update _lastAppendedPage; just update _currentDocument as normal.
					if( !_importStepSettings.BarcodeAppendMatches || !props.AppendedOnUniqueBarCode )
						_lastAppendedPage = storedPages.Last();

				ReportPagesStored( storedRendition, pages, storedPages, messageTarget );
			}
		}

		/// <summary>
		/// Replaces pages to the specified document then send the affected message for each stored page.
		/// </summary>
		/// <param name="pages">The pages being processed.</param>
		/// <param name="messageTarget">The object receiving the messages.</param>
		private void StoreRescannedPages( IReadOnlyCollection<ScanningServicePage> pages, ISyncMessageTarget<Message> messageTarget )
		{
			if( !pages.Any() )
				return;

			int pagesProcessedIndex = 0;
			int freePageIndexCount = 0;

			// The queue holds the page IDs to replace in order; each loop takes a run of
			// consecutive entries for one document, at most one entry per page left in this call.
			while( _rescanPageQueue.HasItems() )
			{
				if( pagesProcessedIndex >= pages.Count )
					break;

				RescanPageInfo queueItem = _rescanPageQueue.Dequeue();

				long documentId = queueItem.DocumentID;
				var targetPageIds = new List<long>();

				targetPageIds.Add( queueItem.PageID );
				pagesProcessedIndex++;

				while( _rescanPageQueue.HasItems() && ( pagesProcessedIndex < pages.Count ) )
				{
					RescanPageInfo rescanInfo = _rescanPageQueue.Peek();
					if( rescanInfo?.DocumentID != documentId )
						break;

					targetPageIds.Add( rescanInfo.PageID );
					_rescanPageQueue.Dequeue();
					pagesProcessedIndex++;
				}

				var pagesProcessed = new List<ScanningServicePage>();
				var freePageNumbers = new List<int>();

				Rendition targetRendition;
				using( _session.Security.OverrideDocumentQuerySecurityChecks() )
				using( _session.Security.OverrideDocumentTypePrivilegeChecks( new List<DocumentPrivilege> { DocumentPrivilege.Renditions, DocumentPrivilege.Versions } ) )
				{
					Document doc = Document.FromID( _session, documentId );

					FileType fileType = GetFileTypeFromExtensions( _session, pages.Select( page => page.FileExtension ) );

					targetRendition = doc.LatestRevision.Renditions[fileType.ID];
				}

				// Documents in Approval, Routing, Business or Import status, or of a non-revisable
				// type, have their rendition edited in place; others get a new revision.
				var editorAction = targetRendition.Document.Status != DocumentStatus.Approval &&
					targetRendition.Document.Status != DocumentStatus.Routing &&
					targetRendition.Document.Status != DocumentStatus.Business &&
					targetRendition.Document.Status != DocumentStatus.Import &&
					targetRendition.Document.DocumentType.IsRevisable
					? DocumentEditor.Action.EditNewRevision
					: DocumentEditor.Action.EditRendition;

				using( var editor = (PageBasedDocumentEditor)targetRendition.GetDocumentEditor( editorAction ) )
				using( _session.Security.OverrideDocumentTypeOverwriteConfiguration() )
				{
					// The editor must not create, close or transition a batch, since this rescan
					// works against the document's existing batch.
					editor.BatchProperties.CreateBatch = false;
					editor.BatchProperties.CloseBatch = false;
					editor.BatchProperties.TransitionBatch = false;
					editor.BatchProperties.ScanQueue = _scanQueue;
					editor.DocumentProperties.CommitDocument = targetRendition.Document.IsCommitted;
					editor.DocumentProperties.DocumentStatus = targetRendition.Document.Status;
					editor.DocumentProperties.Comment = targetRendition.Comment;

					foreach( long pageId in targetPageIds )
					{
						// freePageIndexCount runs across all documents in this call, so each
						// source page is used once, in order, even when the rescan spans several
						// documents.
						if( freePageIndexCount > pages.Count - 1 )
							break;
						// The queued page ID is used directly as the index of the page to replace
						// in the rendition.
						int pageIndex = Convert.ToInt32( pageId );
						ScanningServicePage pageToReRplace = pages.ElementAt( freePageIndexCount );
						editor.ReplacePage( pageIndex, new PageData( pageToReRplace.OpenDataStream(), pageToReRplace.FileExtension ) );
						freePageNumbers.Add( pageIndex );

						pagesProcessed.Add( pageToReRplace );
						freePageIndexCount++;
					}

					targetRendition = editor.Execute();

					IReadOnlyCollection<DocumentPage> storedPages = freePageNumbers.Select( pageID => targetRendition.Pages[pageID] ).ToList();

					ReportPagesStored( targetRendition, pagesProcessed, storedPages, messageTarget );
				}
			}

			// Page messages are sent once for all pages after every document has been edited.
			foreach( ScanningServicePage page in pages )
				messageTarget.SendRange( page.Messages );
		}

		/// <summary>
		/// Sends the appropriate message for each page stored.
		/// </summary>
		/// <param name="rendition">The rendition that the pages are stored in.</param>
		/// <param name="pages">The source pages being stored.</param>
		/// <param name="storedPages">The destination pages that were stored</param>
		/// <param name="messageTarget">The object receiving the messages.</param>
		private void ReportPagesStored( Rendition rendition, IReadOnlyCollection<ScanningServicePage> pages, IReadOnlyCollection<DocumentPage> storedPages, ISyncMessageTarget<Message> messageTarget )
		{
			Guard.VerifyArgumentNotNull( rendition );
			Guard.VerifyArgumentNotNull( pages );
			Guard.VerifyArgumentNotNull( storedPages );
			Guard.VerifyArgumentNotNull( messageTarget );

			List<long> documentPageIds;
			// The document's entry is removed and added back, which replaces the stored key with
			// this Document instance while keeping its page ID list.
			if( !_pageIDsStoredByDocument.TryGetValue( rendition.Document, out documentPageIds ) )
				documentPageIds = new List<long>();
			else
				_pageIDsStoredByDocument.Remove( rendition.Document );
			_pageIDsStoredByDocument.Add( rendition.Document, documentPageIds );

			if( !this.StoredRenditions.Any( rend => rendition.Equals( rend ) ) )
				this.StoredRenditions.Add( rendition );

			var isPrependPage = false;
			var isPrependDocument = false;
			// When the new pages start at or before pages already recorded for this document, they
			// were inserted in front; their IDs are then recorded as the next numbers after the
			// current highest, e.g. max 7 with 3 new pages adds 8, 9 and 10.
			if( documentPageIds.HasItems() )
			{
				isPrependPage = documentPageIds.Min() == 0 && storedPages.ElementAt( 0 ).Page == 0;
				isPrependDocument = !( storedPages.ElementAt( 0 ).Page > documentPageIds.Max() );
			}
			var isPrependOperation = isPrependPage || isPrependDocument;

			// Zip pairs source and stored pages by position and stops at the shorter list, so any
			// extra pages on either side get no message.
			foreach( var startedPage in pages.Zip( storedPages, ( p, sp ) => new { Page = p, StoredPage = sp } ) )
			{
				if( ScanStart.AcquisitionMode == OnBase.AcquisitionMode.ScanFromDisk )
				{
					messageTarget.Send( new SweptFileStoredMessage( startedPage.Page.PageNumber, startedPage.Page.OriginalFileName ) );
					List<string> storedFilePaths;
					if( !_storedDocIDsWithFilePaths.TryGetValue( rendition.DocumentID, out storedFilePaths ) )
					{
						storedFilePaths = new List<string>();
						_storedDocIDsWithFilePaths.Add( rendition.DocumentID, storedFilePaths );
					}
					storedFilePaths.Add( startedPage.Page.OriginalFileName );
				}
				messageTarget.Send( new PageStoredMessage( startedPage.Page.PageNumber, startedPage.StoredPage.Size, startedPage.StoredPage.DiskgroupID ) );
			}

			// Update documentPageIds with the new ids that were created
			if( isPrependOperation )
			{
				long max = documentPageIds.Max();
				for( long i = 1; i <= storedPages.Count; i++ )
				{
					documentPageIds.Add( max + i );
				}
			}
			else
			{
				documentPageIds.AddRange( storedPages.Select( page => page.Page ) );
			}
		}

		/// <summary>
		/// Gets the number of pages in a specified <paramref name="documentPage"/>.
		/// </summary>
		/// <param name="documentPage">The document page for which to retrieve the page count.</param>
		/// <returns>Number of pages from <paramref name="documentPage"/>.</returns>
		private long GetPageCount( DocumentPage documentPage )
		{
			Rendition pageRendition = documentPage.Rendition;
			// For file type 2 the count comes from the rendition's own pages; other types ask the
			// document properties for the rendered page count, including OLE and text.
			if( pageRendition.FileTypeID == 2 )
			{
				using( _session.Security.OverrideDocumentTypePrivilegeChecks( new List<DocumentPrivilege>() { DocumentPrivilege.Renditions, DocumentPrivilege.Versions } ) )
				{
					Rendition rendition = pageRendition.Document.DefaultRenditionOfLatestRevision;
					return pageRendition.Pages.Count();
				}
			}
			else
			{
				var queryParams = new DocumentProperties.QueryParameters()
				{
					GetPageCountForOLE = true,
					GetPageCountForText = true
				};
				var queryFlags = DocumentProperties.QueryFlags.Rendering;

				return DocumentProperties.GetDocumentProperties( _session, pageRendition, queryFlags, queryParams ).RenderingInfo.PageCount;
			}
		}

		/// <summary>
		/// Retrieves the file type needed to store the pages.
		/// </summary>
		/// <returns>The file type used.</returns>
		private static FileType GetFileTypeFromExtensions( Session session, IEnumerable<string> extensions )
		{
			// Get list of FileType to ExtensionMimeType
			var MimeTypes = extensions.Distinct().Select( ext => ExtensionToFileTypeMimeTypeMap.GetFileTypeToExtensionMimeType( session.DataSourceName, ext ) ).Select( type => type.FileTypeID ).Distinct().ToList();

			// All extensions must map to one file type; Single then takes that one, and an empty
			// extension list makes Single throw.
			if( MimeTypes.Count > 1 )  // can't store pages of different types under one document -UNLESS we do so as unique barcodes; pages wouldn't get stored here.
				throw new InvalidOperationException( "Cannot store a document with multiple file types." );

			long mimeType = MimeTypes.Single();
			return FileType.FromID( session.DataSourceName, mimeType );
		}

		/// <summary>
		/// Converts a <see cref="AcquisitionMode"/> to a <see cref="ImportSettings"/>.
		/// </summary>
		private static ImportSettings AcquisitionModeToImportSetting( OnBase.AcquisitionMode mode )
		{
			switch( mode )
			{
				case OnBase.AcquisitionMode.ScanFromTWAIN: return ImportSettings.Image;
				case OnBase.AcquisitionMode.ScanFromDisk: return ImportSettings.ExistingFiles;
				case OnBase.AcquisitionMode.CleanScan: return ImportSettings.Exports;
			}
			throw new NotSupportedException( String.Format( "Unknown {0}: {1}",
				typeof( OnBase.AcquisitionMode ).Name, mode ) );
		}

		/// <summary>
		/// Builds the storage action properties from the specified <paramref name="pages"/>.
		/// </summary>
		private StorageActionProperties BuildStorageActionProperties( IReadOnlyCollection<ScanningServicePage> pages )
		{
			// Every page in one storage call must belong to a single DocumentInfo, otherwise
			// Single throws.
			DocumentInfo document = pages.Select( page => page.Document ).Distinct().Single();

			DocumentType docType =
				DocumentType.FromID( _session, document.DocumentTypeID ) ??
				DocumentType.GetUnindexedDocumentType( _session );
			DocumentStatus status = DetermineStatus( document, docType, _lastKnownKeywordRecords );

			var props = new StorageActionProperties()
			{
				StorageOptions = GetStorageOptions( status ),
				DocType = docType,
				DocumentDate = document.DocumentDate ?? DataSource.GetDataSourceTime( _session.DataSourceName ),
				FileType = GetFileTypeFromExtensions( _session, pages.Select( page => page.FileExtension ) ),
				DocumentStatus = status,
				DiskGroupID = _scanQueue?.DiskGroupID ?? 0,
				KeywordRecords = _lastKnownKeywordRecords ?? new KeywordRecordList(),
				ApplyDefaultKeywords = false,
				ExpandKeysets = false,
				ScanQueueID = _scanQueue?.ID ?? 0,
				StatusStepID = this.ScanStart.StepID,

				BatchIDLong = _batchID,
				CreateBatch = _batchID <= 0,
				BatchStatus = BatchStatus.None,
				BatchName = ScanStart.BatchName,
				CloseBatch = false,
				TransitionBatch = false,
				LockBatch = true,

				ImportType = (int)AcquisitionModeToImportSetting( this.ScanStart.AcquisitionMode ),

				Flips = new Dictionary<long, PageFlip>( pages.Count ),
				Rotations = new Dictionary<long, PageRotation>( pages.Count ),
				BlankPages = new Dictionary<long, bool>( pages.Count ),
			};

			// Flips, rotations and blank flags are keyed by 1-based position in this call, not by
			// the page's own number.
			long currentPageNumber = 1;
			foreach( ScanningServicePage p in pages )
			{
				props.Flips.Add( currentPageNumber, p.Flip );
				props.Rotations.Add( currentPageNumber, p.Rotation );
				props.BlankPages.Add( currentPageNumber, p.IsBlank );
				currentPageNumber++;
			}

			if( this.ScanStart.AcquisitionMode.IsFromDisk() )
				props.FilePaths = pages.Select( page => page.OriginalFileName ).ToList();

			if( docType.IsRevisable )
				props.Comment = Localization.Strings.GetString( "STR_UC_ORIGINALSCANNEDDOC" );

			// Store documents based on BarcodeProcess are appended.

			if( _importStepSettings.BarcodeAppendMatches ||
				( _importStepSettings.BarcodeAppendEntireDocument && _currentDocument == null ) )
			{
				props.UniqueBarCodeAppendType = _importStepSettings.BarcodeAppendEntireDocument
					? BarCodeUniqueAppendType.Document
					: BarCodeUniqueAppendType.Page;
				props.BarCodeUnique = pages.Select( page => page.UniqueBarCodeKeyTypeNames ).Distinct().Single();
			}

			bool isAppendMatchingDocument =
				_importStepSettings.AppendMatchingDocuments ||
				_importStepSettings.AppendMatchingUniqueOnly;

			// Do not do a auto check/append on revisable document types regardless of what
			// is configured if the Barcode Append is on this queue.
			bool isBarcodeAppendMatching =
				_importStepSettings.HasBarcodeProcess &&
				( _importStepSettings.BarcodeAppendMatches || _importStepSettings.BarcodeAppendEntireDocument );

			bool createRevisionIfExists = _isEDMLicensed &&
				_importStepSettings.CheckPreviousRevision &&
				( _importStepSettings.ForcePromptRevision || docType.Options.PromptCreateRevision || docType.Options.ForceComment );

			// && binds tighter than ||, so Approval status always forces an import; the revision
			// and append settings only apply to revisable documents in Default status.
			if( props.DocumentStatus == DocumentStatus.Approval ||
				( props.DocumentStatus == DocumentStatus.Default && docType.IsRevisable == true ) &&
				createRevisionIfExists == true && !isAppendMatchingDocument && !isBarcodeAppendMatching )
				props.Action = StorageAction.Import;

			// Rescan and replace always append a revision at the scan start's page and position;
			// this overrides any import action set above.
			if( this.ScanStart.ScanOperation == OnBase.ScanOperation.Rescan || this.ScanStart.ScanOperation == OnBase.ScanOperation.Replace )
			{
				props.RelativePage = this.ScanStart.RelativePageNumber;
				props.InsertionPos = (ListInsertionPosition)this.ScanStart.InsertionPosition;
				props.Action = StorageAction.AppendRevision;
				props.RescanPage = this.ScanStart.ScanOperation == OnBase.ScanOperation.Rescan;
			}
			else if( _importStepSettings.AppendMatchingDocuments && _importStepSettings.AppendToBeginning )
				props.InsertionPos = ListInsertionPosition.Beginning;

			// A unique barcode page with barcode matching on is appended to the current document
			// as a revision.
			if( pages.Any( page => page.HasUniqueBarCodes ) && _importStepSettings.BarcodeAppendMatches &&
				_currentDocument != null )
			{
				props.DocID = _currentDocument.ID;
				props.Action = StorageAction.AppendRevision;
			}

			props.OverrideSecurity = true;
			return props;
		}

		/// <summary>
		/// Applies properties from the current document to store the next page to that document.
		/// </summary>
		/// <param name="document">The document to apply properties from.</param>
		/// <param name="storageProps">The storage properties to be updated.</param>
		private void ApplyDocument( Document document, StorageActionProperties storageProps )
		{
			storageProps.Action = StorageAction.AppendRevision;
			storageProps.DocID = document.ID;
			storageProps.DocType = document.DocumentType;
			storageProps.DocumentDate = document.DocumentDate;
			storageProps.DocumentStatus = document.Status;
			storageProps.BatchIDLong = document.BatchID;

			// After a page has been appended, the next pages go right after it as a revision, so
			// successive storage calls keep their order.
			if( _lastAppendedPage != null )
			{
				storageProps.Action = StorageAction.AppendRevision;
				storageProps.RelativePage = _lastAppendedPage.Page;
				storageProps.InsertionPos = ListInsertionPosition.After;
			}
			else if( document.DocumentType.IsRevisable &&
				this.ScanStart.ScanOperation != OnBase.ScanOperation.Import &&
				document.Status == DocumentStatus.Default )
				storageProps.Action = StorageAction.AppendRendition;

			// Documents not in Default status without a scan queue take the queue of their batch.
			if( document.Status != DocumentStatus.Default && storageProps.ScanQueueID <= 0 )
			{
				using( _session.Security.OverrideBatchQuerySecurityChecks() )
				{
					BatchScan batch = BatchScan.FromID( _session, document.BatchID );
					if( batch?.ScanQueue != null )
						storageProps.ScanQueueID = batch.ScanQueue.ID;
				}
			}
		}

		/// <summary>
		/// Gets the document status based upon the specified keyword records.
		/// </summary>
		/// <param name="keywordRecords">The keyword records used to determine status.</param>
		/// <returns>The document status determined by this method.</returns>
		private DocumentStatus DetermineStatus( DocumentInfo document, DocumentType documentType, IEnumerable<KeywordRecord> keywordRecords )
		{
			// Default status needs full-index mode, a met minimum barcode occurrence and every
			// required keyword set; anything else goes to Approval.
			if( this.ScanStart.ScanMode == OnBase.ScanMode.FullIndex
				&& !document.FailedMinimumBarCodeOccurrence
				&& AreAllRequiredKeywordsSet( documentType, keywordRecords ) )
			{
				return DocumentStatus.Default;
			}
			else
			{
				return DocumentStatus.Approval;
			}
		}

		/// <summary>
		/// Gets the storage options for the specified document status.
		/// </summary>
		/// <param name="docStatus">The document status.</param>
		/// <returns>The storage options for the specified document status.</returns>
		private StorageOptions GetStorageOptions( DocumentStatus docStatus )
		{
			StorageOptions storageOptions = StorageOptions.AddToAll;  // will allow buffers, SAF, solutions to trigger
			storageOptions |= StorageOptions.SkipMeditech;    // may be applicable

			if( _scanQueue != null )
			{
				if( !_scanQueue.AutoFolder )
					storageOptions |= StorageOptions.SkipAutoFoldering;
				// Workflow is skipped for custom scan processes, for queues that do not start
				// workflow, and for any document not in Default status.
				if( _scanQueue.CustomScanProcess ||
					!_scanQueue.InitiateWorkflow ||
					docStatus != DocumentStatus.Default )
					storageOptions |= StorageOptions.SkipWorkflow;
			}

			return storageOptions;
		}

		/// <summary>
		/// Gets a list of keyword record structured from the keywords underlying <see cref="Element"/>
		/// structure from the page.
		/// </summary>
		/// <remarks>
		/// This function should not be called without first confirming that the underlying collection of elements in <paramref name="page"/> has records to be fetched.
		/// Returns null if KeywordRecords are null.
		/// </remarks>
		/// <param name="session">The active session.</param>
		/// <param name="page">The page containing keywords and document info.</param>
		/// <returns>List of <see cref="KeywordRecord"/>s</returns>
		private static KeywordRecordList GetKeywordRecords( Session session, IPageInfo page )
		{
			DocumentType documentType = DocumentType.FromID( session, page.Document.DocumentTypeID ) ??
				DocumentType.GetUnindexedDocumentType( session );

			return GetKeywordRecords( session, documentType, page );
		}

		/// <summary>
		/// Gets the keyword records from a page and a document type.
		/// </summary>
		/// <param name="session">Current User Session.</param>
		/// <param name="documentType"><see cref="DocumentType"/> to update keyword types with.</param>
		/// <param name="page"><see cref="IPageInfo"/> to get keyword records from.</param>
		/// <returns>The keyword records from a page and document type.</returns>
		private static KeywordRecordList GetKeywordRecords( Session session, DocumentType documentType, IPageInfo page )
		{
			if( page.KeywordRecords != null )
				return GetKeywordRecordListFromElementList( session, documentType, page.KeywordRecords );
			return null;
		}

		/// <summary>
		/// Creates a keyword record structure from the Elements structure returned by the KeywordRecords
		/// property on <see cref="IPageInfo"/> interface.
		/// </summary>
		/// <remarks>
		/// If KeywordRecords has the "GroupID" property, the database table maps this to the
		/// KeywordRecordTypeID. We look up the corresponding KeywordRecordType in keywords and
		/// create or update a keyword record of that type.
		/// If the keyword type of this individual keyword maps to a keyword record type in the document type
		/// then update the keyword record of that type otherwise this is a standalone keyword.
		/// </remarks>
		/// <param name="session">The active session.</param>
		/// <param name="docType">The document type containing keyword types.</param>
		/// <param name="keywords">The keywords underlying data.</param>
		/// <returns>The keyword record list.</returns>
		private static KeywordRecordList GetKeywordRecordListFromElementList( Session session, DocumentType docType, IEnumerable<Element> keywords )
		{
			var keywordRecords = new KeywordRecordList();

			// We keep track of standalone keywords in this keyword record instance.
			KeywordList standaloneKeywords = new KeywordList();

			// Also, dictionary of keyword record types we have seen in this IPageInfo, mapping
			// to keyword records in the keywordRecords list with same KeywordRecordType.
			var keywordRecordTypeToRecord = new Dictionary<KeywordRecordType, KeywordRecord>();

			foreach( Element currentKeyword in keywords )
			{
				if( currentKeyword.Properties.Contains( "GroupID" ) )
				{
					var keywordRecordTypeID = Convert.ToInt64( currentKeyword["GroupID"] );
					KeywordRecordType keywordRecordType = docType.KeywordRecordTypes.Find( keywordRecordTypeID );
					if( keywordRecordType != null )
					{
						KeywordRecord keywordRecord = keywordRecordType.CreateKeywordRecord( session );
						// Grouped keywords of the same group ID each create a new record, so
						// repeated groups become separate instances of a multi-instance record.
						var keywordsCollection = currentKeyword["keywords"] as ElementList;
						foreach( Element keywordElement in keywordsCollection )
						{
							keywordRecord.SetKeyword( GetKeywordFromElement( session, keywordElement ) );
						}
						keywordRecords.Add( keywordRecord );
					}
				}
				else
				{
					// Get keyword and value from this keyword entry and add it to the appropriate keyword
					// record.
					Keyword currentKeywordInfo = null;
					currentKeywordInfo = GetKeywordFromElement( session, currentKeyword );

					if( currentKeywordInfo != null )
					{
						IKeywordRecordType currentKeywordRecordType;
						// Does this keyword type exist in the document type?
						if( docType.GetKeywordRecordTypeForKeywordType( currentKeywordInfo.KeywordType,
							out currentKeywordRecordType )
							&& currentKeywordRecordType.Type == KeywordStorageType.MultiKeywordRecord )
						{
							KeywordRecordType foundKeywordRecordType = (KeywordRecordType)currentKeywordRecordType;

							// Get the Keyword Record for this keyword's Keyword Record Type. If
							// the record doesn't exist, create it.
							KeywordRecord keywordRecord = null;
							// Loose keywords of the same multi-instance record type share one
							// record per page.
							if( !keywordRecordTypeToRecord.TryGetValue( foundKeywordRecordType, out keywordRecord ) )
							{
								keywordRecord = foundKeywordRecordType.CreateKeywordRecord( session );
								keywordRecordTypeToRecord.Add( foundKeywordRecordType, keywordRecord );
								keywordRecords.Add( keywordRecord );
							}
							keywordRecord.SetKeyword( currentKeywordInfo );
						}
						else
						{
							// This isn't a keyword with a real record type, so store it in
							// a standalone keyword record for this IPageInfo.
							standaloneKeywords.Add( GetKeywordFromElement( session, currentKeyword ) );
						}
					}
				}
			}
			// If we got any standalone keywords, get the standalone keyword record
			// type and create the record to hold them.
			if( standaloneKeywords.Count > 0 )
			{
				KeywordRecord common = KeywordRecordType.StandaloneKeywordRecordType
					.CreateKeywordRecord( session, standaloneKeywords );
				keywordRecords.Add( common );
			}

			return keywordRecords;
		}

		/// <summary>
		/// Get a keyword object out of the Element structure provide on the
		/// IPageInfo.KeywordRecords property.
		/// </summary>
		/// <param name="session">The current session.</param>
		/// <param name="kwdElem">The keyword element.</param>
		/// <returns>The keyword specified by the keyword element.</returns>
		private static Keyword GetKeywordFromElement( Session session, Element kwdElem )
		{
			var keywordTypeID = Convert.ToInt64( kwdElem["ID"] );
			var value = Convert.ToString( kwdElem["Value"] );
			Keyword keyword = KeywordType.FromID( session.DataSourceName, keywordTypeID ).CreateKeyword( session );
			keyword.SetNormalizedString( value );
			if( keyword.DataType == KeywordDataType.Currency && kwdElem.ContainsProperty( "CurrencyFormat" ) )
			{
				long currencyFormatID = Convert.ToInt64( kwdElem["CurrencyFormat"] );

				keyword.TrySetCurrencyFormat( session.CurrencyFormatProvider.GetCurrencyFormatByID( currencyFormatID ) );
			}
			return keyword;
		}

		/// <summary>
		/// Determines whether all required keywords are set for a particular document type.
		/// </summary>
		/// <param name="documentType">Document type to check.</param>
		/// <param name="keywordRecords">The keywords to check.</param>
		/// <returns>True if all required keywords are set; false otherwise.</returns>
		private static bool AreAllRequiredKeywordsSet( DocumentType documentType, IEnumerable<KeywordRecord> keywordRecords )
		{
			if( documentType == null )
				return false;

			HashSet<RequiredKeywordInformation> requiredKwInfoCollection = GetRequiredKeyInfoIDsFromDocType( documentType );

			if( keywordRecords != null )
			{
				SetRequiredKeyInfoCountsByID( keywordRecords, requiredKwInfoCollection );
			}

			return requiredKwInfoCollection.All( keyword => IsRequiredKeywordSatisfied( keyword, documentType ) );
		}

		private static bool IsRequiredKeywordSatisfied( RequiredKeywordInformation keyword, DocumentType documentType )
		{
			// A required keyword needs at least one non-blank value; when the type requires all
			// keywords of multi-instance groups, a grouped keyword also needs a value in every
			// occurrence.
			return keyword.ValuesCount > 0
				&& ( !documentType.Options.RequireAllMultiInstanceKeywordGroupKeywords
				|| ( keyword.GroupID == 0 || keyword.OccurrencesCount == keyword.ValuesCount ) );
		}

		private static HashSet<RequiredKeywordInformation> GetRequiredKeyInfoIDsFromDocType( DocumentType documentType )
		{
			var requiredKeywordIDsByGroup = new HashSet<RequiredKeywordInformation>();
			foreach( var group in documentType.KeywordRecordTypes )
			{
				foreach( KeywordType keyType in group.KeywordTypes )
				{
                    // A keyword type that appears in several groups is only counted once, under
                    // the first group that lists it.
                    if( keyType.RequiredForArchival( documentType ) && !requiredKeywordIDsByGroup.Any( keyInfo => keyInfo.KeywordID == keyType.ID ) )
						requiredKeywordIDsByGroup.Add( new RequiredKeywordInformation { GroupID = group.ID, KeywordID = keyType.ID } );
                }
			}
			return requiredKeywordIDsByGroup;
		}

		/// <summary>
		/// Callers pass no group ID, so only the first branch runs and each occurrence of a
		/// required keyword counts once.
		/// </summary>
		private static void SetRequiredKeyInfoCountsByID( IEnumerable<KeywordRecord> keywordRecords, ISet<RequiredKeywordInformation> requiredKwInfoCollection, long groupID = 0 )
		{
			bool changeCount = true;
			foreach( var record in keywordRecords )
			{
				foreach( var keyword in record.Keywords )
				{
					var requiredKeyword = requiredKwInfoCollection
						.SingleOrDefault( info => info.KeywordID == keyword.KeywordType.ID );

					if( requiredKeyword != null )
					{
						if( groupID == 0 )
						{
							requiredKeyword.OccurrencesCount++;
						}
						// This will run on a per keyword basis... not a per instance basis...
						else if( changeCount )
						{
							foreach( var keywordInGroup in requiredKwInfoCollection.Where( rkwi => rkwi.GroupID == groupID ) )
							{
								keywordInGroup.OccurrencesCount++;
							}
							changeCount = false;
						}

						if( !keyword.IsBlank )
						{
							requiredKeyword.ValuesCount++;
						}
					}
				}
			}
		}

		[Obsolete( "We now query the keyword types directly; the 'requiredForArchival' " +
			"property will eventually go away." )]
		private static bool ElementHasRequiredProperty( Element element )
		{
			return ( element.ContainsProperty( "Required" ) && bool.Parse( element.Properties[ "Required" ].ToString() ) ) ||
				( element.ContainsProperty( "requiredForArchival" ) && bool.Parse( element.Properties[ "requiredForArchival" ].ToString() ) );
		}

		public static RevisionResponseModel StoreDocumentAsRevisionOrRendition( Session session, DocRevisionOrRenditionModel documentModel )
		{
			Document replaceDocument = Document.FromID( session, documentModel.DocumentID );
			Document originalDocument = Document.FromID( session, documentModel.OriginalDocumentID );
			var saveType = documentModel.SaveAsType;

			switch( saveType )
			{
				case SaveAsType.NewRevisionReplaceAll:
					IndexProcess.IndexDocumentAsNewRevision( session, replaceDocument, originalDocument, replaceDocument.KeywordRecords, documentModel.Comment );
					break;

				case SaveAsType.NewRevisionAppendAll:
					IndexProcess.IndexDocumentAsNewAppendedRevision( session, replaceDocument, originalDocument, replaceDocument.KeywordRecords, documentModel.Comment );
					break;

				case SaveAsType.NewRendition:
					IndexProcess.IndexDocumentAsRendition( session, replaceDocument, originalDocument, replaceDocument.KeywordRecords, documentModel.Comment );
					break;
			}
			if( documentModel.SaveAsType == SaveAsType.NewPageInOriginal ||
				documentModel.SaveAsType == SaveAsType.NewPageInOriginalAndIndexOriginal )
				return null;

			return new RevisionResponseModel() { DocumentDate = replaceDocument.DocumentDate, DocumentTypeID = replaceDocument.DocumentTypeID };
		}

		private sealed class MessageForwarder<TMessage> : ISyncMessageTarget<TMessage>
		{
			private readonly Action<TMessage> _send;

			public MessageForwarder( Action<TMessage> send )
			{
				_send = send;
			}

			public void Send( TMessage message )
			{
				_send?.Invoke( message );
			}
		}

		private sealed class StoredPage
		{
			public ScanningServicePage ScannedPage { get; set; }
			public DocumentPage DocumentPage { get; set; }
		}
	}
}
