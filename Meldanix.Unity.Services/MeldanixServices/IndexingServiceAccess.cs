/*
 * Drives indexing of unindexed documents against the service. It stores new scanned documents with
 * their page data, reads back documents, keyword records, batches and batch statuses, and applies
 * index changes. Each method builds an "Indexing\\..." request, executes it on the shared client
 * and deserializes the named response element or list. Paging over unindexed documents is handed
 * to a separate access object, which is created on first use and then reused.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
	internal class IndexingServiceAccess : ServiceAccessBase, IIndexingServiceAccess
	{
		/// <summary>
		/// Stays null until PagingServiceAccess is first read. The getter then creates it with this
		/// instance's application and client and keeps it for later reads.
		/// </summary>
		private IUnindexedDocumentPagingServiceAccess _pagingServiceAccess;
		IUnindexedDocumentPagingServiceAccess IIndexingServiceAccess.PagingServiceAccess
		{
			get
			{
				return _pagingServiceAccess ?? ( _pagingServiceAccess = new UnindexedDocumentPagingServiceAccess( this.Application, this.ServiceClient ) );
			}
		}

		public IndexingServiceAccess(Application application, UnityServiceClient serviceClient) : base( application, serviceClient )
		{
		}

		#region IIndexingServiceAccess interface

		/// <summary>
		/// Always sends the batch ID, document ID, completion flag and date, with the date
		/// converted to an epoch value. The type ID and keyword package are added only when a
		/// document type is chosen.
		/// </summary>
		void IIndexingServiceAccess.ApplyUnindexedDocumentChanges(UnindexedDocumentModifier modifier)
		{
			var request = ServiceClient.CreateRequest( "Indexing\\ApplyUnindexedDocumentChanges" );
			request.AddParameter( "BatchID", modifier.UnindexedDocument.ScanBatch.ID );
			request.AddParameter( "DocumentID", modifier.UnindexedDocument.ID );
			request.AddParameter( "Complete", modifier.IndexingComplete );
			request.AddParameter( "DocumentDate", Meldanix.Public.Utility.DateTimeToEpoch( modifier.DocumentDate ) );

			// ExpandKeysets is always sent, but the modifier's value is used only when a document
			// type is set; otherwise false is sent.
			var expandFlag = false;
			if( modifier.DocumentType != null )
			{
				request.AddParameter( "DocumentTypeID", modifier.DocumentType.ID );
				request.AddParameter( "ModPackage", new KeywordModificationPackageSerializer().Serialize( modifier.Package ) );
				expandFlag = modifier.ExpandKeysets;
			}

			request.AddParameter( "ExpandKeysets", expandFlag );
			ServiceClient.Execute( request );
		}

		IndexingBatch IIndexingServiceAccess.GetBatchForIndexing(long batchID)
		{
			var request = ServiceClient.CreateRequest( "Indexing\\GetBatchForIndexing" );
			// The batch type is fixed to the index type and sent as its long value alongside the
			// caller's batch ID.
			request.AddParameter( "BatchTypeID", (long)Meldanix.Common.Core.BatchType.Index );
			request.AddParameter( "BatchID", batchID );
			var response = ServiceClient.Execute( request );
			var batchElement = response.Parameters.AccessElement( "IndexingBatch" ) as Element;
			var deserializer = new IndexingBatchDeserializer( this.Application );
			return deserializer.Deserialize( batchElement );
		}

		/// <summary>
		/// Each "Status" value in the "list" response is cast to InternalBatchStatus. The HashSet
		/// drops repeats, so two batches with the same status yield one entry.
		/// </summary>
		HashSet<InternalBatchStatus> IIndexingServiceAccess.GetUnindexedBatchStatuses()
		{
			var request = ServiceClient.CreateRequest( "Indexing\\GetUnindexedBatchStatuses" );
			var response = ServiceClient.Execute( request );

			var list = new HashSet<InternalBatchStatus>();
			var items = response.Parameters.AccessList( "list" ) as ElementList;
			foreach( Element item in items )
			{
				var status = (InternalBatchStatus)Convert.ToInt64( item[ "Status" ] );
				list.Add( status );
			}
			return list;
		}

		UnindexedDocument IIndexingServiceAccess.GetUnindexedDocument(long id, long scanBatchID)
		{
            var request = ServiceClient.CreateRequest( "Indexing\\GetUnindexedDocument" );
			request.AddParameter( "DocumentID", id );
			request.AddParameter( "BatchID", scanBatchID );
			var response = ServiceClient.Execute( request );

			var docElement = response.Parameters.AccessElement( "UnindexedDocument" ) as Element;

            // A returned element with no properties is treated as not found and yields null
            // instead of being deserialized.
            if (docElement.Properties.Count == 0)
			{
				return null;
			}

			var deserializer = new UnindexedDocumentDeserializer( this.Application );
			return deserializer.Deserialize( docElement );
		}

		/// <summary>
		/// scanBatchID is set to -1 first, so it holds that value on every null return. It changes
		/// only when both "UnindexedDocument" and "BatchID" are present in the response.
		/// </summary>
		UnindexedDocument IIndexingServiceAccess.GetUnindexedDocumentAndBatch(long id, out long scanBatchID)
		{
			scanBatchID = -1;

			var request = ServiceClient.CreateRequest( "Indexing\\GetUnindexedDocumentAndBatch" );
			request.AddParameter( "DocumentID", id );
			var response = ServiceClient.Execute( request );

			var docDataPresent = response.Parameters.Values.ContainsKey( "UnindexedDocument" );
			var batchIdDataPresent = response.Parameters.Values.ContainsKey( "BatchID" );
			if( !docDataPresent || !batchIdDataPresent )
			{
				return null;
			}

			var docElement = response.Parameters.AccessElement( "UnindexedDocument" ) as Element;
			// The ?? 0 turns a present but null BatchID into 0, so that case gives 0 rather than
			// -1.
			scanBatchID = Convert.ToInt64( response[ "BatchID" ] ?? 0 );
			var deserializer = new UnindexedDocumentDeserializer( this.Application );
			return deserializer.Deserialize( docElement );
		}

		KeywordRecordList IIndexingServiceAccess.GetUnindexedDocumentKeywordRecords(long docID, long scanBatchID)
		{
			var request = ServiceClient.CreateRequest( "Indexing\\GetUnindexedDocumentKeywordRecords" );
			request.AddParameter( "BatchID", scanBatchID );
			request.AddParameter( "DocumentID", docID );
			ElementList keywordRecordsElements = ServiceClient.Execute( request ).Parameters.AccessList( "list" ) as ElementList;

			var deserializer = new KeywordRecordDeserializer( this.Application );
			return deserializer.DeserializeList( keywordRecordsElements );
		}

		/// <summary>
		/// Uploads the page data first, then refers to the uploaded files in the request through
		/// the returned StreamedFileList.
		/// </summary>
		UnindexedDocument IIndexingServiceAccess.StoreUnindexedDocument(IEnumerable<PageData> pageDatas, StoreNewUnindexedDocumentProperties props, BatchTransitionMethod batchTransitionMethod, bool transitionBatch)
		{
			StreamedFileList fileList = Utility.PrepareAndUploadStream( this.Application, pageDatas );

			var request = ServiceClient.CreateRequest( "Indexing\\StoreUnindexedDocument" );
			request.AddParameter( "StreamedFileList", fileList );
			request.AddParameter( "FileTypeID", props.FileType.ID );
			request.AddParameter( "BatchID", props.ScanBatch.ID );
			request.AddParameter( "ExpandKeysets", props.ExpandKeysets );
			if( props.DocumentType != null )
			{
				request.AddParameter( "DocumentTypeID", props.DocumentType.ID );
			}
			// The page files' extensions are flattened into one string and sent with the upload.
			string extensions = Utility.CheckFileExtensionsAndFlatten( pageDatas );
			request.AddParameter( "Extensions", extensions );

			// Comment and DocumentDate are optional and are added only when set. Unlike
			// ApplyUnindexedDocumentChanges, the date is sent without epoch conversion.
			if( !string.IsNullOrEmpty( props.Comment ) )
			{
				request.AddParameter( "Comment", props.Comment );
			}
			if( props.DocumentDate.HasValue )
			{
				request.AddParameter( "DocumentDate", props.DocumentDate.Value );
			}
			// The transition method is always sent. TransitionBatch is sent only for Manual, so
			// the transitionBatch argument is ignored for every other method.
			request.AddParameter( "BatchTransitionMethod", batchTransitionMethod );
			if( batchTransitionMethod == BatchTransitionMethod.Manual )
			{
				request.AddParameter( "TransitionBatch", transitionBatch );
			}
			// The keyword package is always serialized and sent, even when no document type was
			// given.
			request.AddParameter( "ModPackage", new KeywordModificationPackageSerializer().Serialize( props.Package ) );

			var response = ServiceClient.Execute( request );
			var udElement = response.Parameters.AccessElement( "UnindexedDocument" ) as Element;

			var deserializer = new UnindexedDocumentDeserializer( this.Application );
			return deserializer.Deserialize( udElement );
		}

		#endregion IIndexingServiceAccess interface
	}
}
