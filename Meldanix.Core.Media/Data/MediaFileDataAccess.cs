/*
 * Reads and writes media file records in the mpmediafile table of one data source, using static
 * prebuilt queries whose value placeholders are filled by the arguments passed at execution time.
 * Lookups by media ID leave out caption rows in the query itself, and the live and non-live list
 * methods then split that same result in memory by the IsLive flag. Caption files come from a
 * separate query that keeps only caption rows. The user check joins item data to media files, and
 * the Insert, Update and Delete wrappers forward to the generic base methods.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Media.Data
{
	internal class MediaFileDataAccess : DataAccessBase, IMediaFileDataAccess
	{
		/// <summary>
		/// These queries are static readonly and shared by every instance; each Value placeholder
		/// takes the execute arguments in the order the columns appear, as
		/// GetMediaFileListFromDocID passes documentID then revisionID.
		/// </summary>
		private static readonly IQuery _mediaFileLookup = Select.From<mpmediafile>().Where.Column(mpmediafile.Columns.MPMEDIAFILENUM).Equals.Value.EndQuery;
		/// <summary>
		/// Ordered by DateModified descending, so the first element of any result is the most
		/// recently modified non-caption file for that media.
		/// </summary>
		private static readonly IQuery _mediaFileLookupByMediaID = Select.From<mpmediafile>().Where.Column(mpmediafile.Columns.MPMEDIANUM).Equals.Value.And.Column(mpmediafile.Columns.MPCONTENTTYPE).NotEquals.ConstantValue(MediaFile.FileContentType.Caption).OrderDescendingBy.Column(mpmediafile.Columns.DATEMODIFIED).EndQuery;
		private static readonly IQuery _captionFileLookupByMediaID = Select.From<mpmediafile>().Where.Column(mpmediafile.Columns.MPMEDIANUM).Equals.Value.And.Column(mpmediafile.Columns.MPCONTENTTYPE).Equals.ConstantValue(MediaFile.FileContentType.Caption).OrderDescendingBy.Column(mpmediafile.Columns.DATEMODIFIED).EndQuery;
		/// <summary>
		/// A row comes back only when a document attached to the media has the given user number on
		/// its item data.
		/// </summary>
		private static readonly IQuery _mediaDocumentLookupByUser = Select.From<itemdata>().InnerJoin<mpmediafile>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(mpmediafile.Columns.ITEMNUM).Where.Column(mpmediafile.Columns.MPMEDIANUM).Equals.Value.And.Column(itemdata.Columns.USERNUM).Equals.Value.EndQuery;
		/// <summary>
		/// Both document lookups match on revision as well as item number and leave out caption
		/// rows.
		/// </summary>
		private static readonly IQuery _mediaLookupByDocumentID = Select.From<mpmediafile>().Where.Column(mpmediafile.Columns.ITEMNUM).Equals.Value.And.Column(mpmediafile.Columns.REVISIONNUM).Equals.Value.And.Column(mpmediafile.Columns.MPCONTENTTYPE).NotEquals.ConstantValue(MediaFile.FileContentType.Caption).EndQuery;
		private static readonly IQuery _mediaLookupByDocumentIDs = Select.From<mpmediafile>().Where.Column(mpmediafile.Columns.ITEMNUM).In.Values.And.Column(mpmediafile.Columns.REVISIONNUM).Equals.Value.And.Column(mpmediafile.Columns.MPCONTENTTYPE).NotEquals.ConstantValue(MediaFile.FileContentType.Caption).EndQuery;

		public MediaFileDataAccess(string dataSourceName) : base(dataSourceName) { }
		
		public void InsertMediaFile(MediaFile mediaFile)
		{
			NewDataOperation().Insert(mediaFile);
		}

		public void UpdateMediaFile(MediaFile mediaFile)
		{
			NewDataOperation().Update(mediaFile);
		}
		
		/// <summary>
		/// Returns the media file with the given media file ID
		/// </summary>
		/// <param name="mediaFileID"></param>
		/// <returns></returns>
		public MediaFile GetMediaFile(long mediaFileID)
		{
			return _mediaFileLookup.ExecuteAs<MediaFile>(NewDataOperation(), mediaFileID);
		}

		/// <summary>
		/// Returns all non-live media files for a mediaID
		/// </summary>
		/// <param name="mediaID"></param>
		/// <returns></returns>
		public MediaFileList GetMediaFileList(long mediaID)
		{
			// IsLive tests the IsLive bit of the flags column, so a file with flags 5 (HasOverlay
			// and IsLive) is left out here but returned by GetMediaLiveStreams; the descending
			// date order survives the filter.
			var list = _mediaFileLookupByMediaID.ExecuteListAs<MediaFileList>(NewDataOperation(), mediaID);
			var filteredList = new MediaFileList();
			foreach (var item in list)
			{
				if (!item.IsLive)
				{
					filteredList.Add(item);
				}
			}
			return filteredList;
		}

		/// <summary>
		/// Returns all live streams for a mediaId
		/// </summary>
		/// <param name="mediaID"></param>
		/// <returns></returns>
		public MediaFileList GetMediaLiveStreams(long mediaID)
		{
			// Runs the same query as GetMediaFileList and keeps the complement, so the two lists
			// together cover every non-caption file of the media.
			var list = _mediaFileLookupByMediaID.ExecuteListAs<MediaFileList>(NewDataOperation(), mediaID);
			var filteredList = new MediaFileList();
			foreach (var item in list)
			{
				if (item.IsLive)
				{
					filteredList.Add(item);
				}
			}
			return filteredList;
		}

		public MediaFileList GetCaptionFileList(long mediaID)
		{
			var list = _captionFileLookupByMediaID.ExecuteListAs<MediaFileList>(NewDataOperation(), mediaID);
			MediaFileList filteredList = new MediaFileList();
			foreach (var item in list)
			{
				filteredList.Add(item);
			}
			return filteredList;
		}

		/// <summary>
		/// Gets the number of MediaFile items for a given mediaID
		/// </summary>
		/// <param name="mediaID"></param>
		/// <returns></returns>
		public long GetMediaFileCount(long mediaID)
		{
			// Rows with item number 0 and caption rows are not counted, so media whose only files
			// have no document attached counts as zero.
			WhereClause whereClause = new WhereClause();
			whereClause.Add(mpmediafile.Columns.MPMEDIANUM, mediaID);
			whereClause.Add(mpmediafile.Columns.ITEMNUM, 0, Operator.NotEquals);
			whereClause.Add(mpmediafile.Columns.MPCONTENTTYPE, MediaFile.FileContentType.Caption, Operator.NotEquals);
			return NewDataOperation().SelectCount<mpmediafile>(whereClause);
		}

		/// <summary>
		/// Checks for a given media file if a user could access it
		/// </summary>
		/// <param name="mediaID"></param>
		/// <param name="userID"></param>
		/// <returns></returns>
		public bool ValidateMediaFileUser(long mediaID, long userID)
		{
			bool validUser = false;

			// Any non-null result means at least one joined row exists for this media and user;
			// null leaves the result false.
			object user = _mediaDocumentLookupByUser.Execute(NewDataOperation(), mediaID, userID);
			if (user != null)
				validUser = true;

			return validUser;
		}

		/// <summary>
		/// Based on document ID and revision ID, returns the mediaFileList
		/// </summary>
		/// <param name="documentID"></param>
		/// <param name="revisionID"></param>
		/// <returns></returns>
		public MediaFileList GetMediaFileListFromDocID(long documentID, long revisionID)
		{
			return _mediaLookupByDocumentID.ExecuteListAs<MediaFileList>(NewDataOperation(), documentID, revisionID);
		}

		/// <summary>
		/// Based on document ID's and revisionID returns the mediaFileList
		/// </summary>
		/// <param name="documentIDs"></param>
		/// <param name="revisionID"></param>
		/// <returns></returns>
		public MediaFileList GetMediaFileListFromDocIDs(IEnumerable<long> documentIDs, long revisionID)
		{
			// The identity conversion turns the IDs into an InClauseList that fills the In.Values
			// placeholder, and revisionID then fills the revision placeholder.
			InClauseList inClauseList = new InClauseList(Meldanix.EnumerableUtils.Convert(documentIDs, (i) => { return i; }));
			return _mediaLookupByDocumentIDs.ExecuteListAs<MediaFileList>(NewDataOperation(), inClauseList, revisionID);
		}

		/// <summary>
		/// Create MediaFile Captionfile table entry for the given document.
		/// </summary>
		/// <param name="mediaIdentifier"></param>
		/// <param name="document"></param>
		public void CreateEntryForCaptionFile(string mediaIdentifier, Core.Document document)
		{
			var mediaFileForCaption = new MediaFile(DataSourceName);

			// The record takes this object's data source, resolves MediaID from the identifier
			// through MediaItem, and stamps DateModified with the data source's clock rather than
			// the local one.
			mediaFileForCaption.MediaID = MediaItem.GetMediaIDFromMediaIdentifier(DataSourceName, mediaIdentifier);
			mediaFileForCaption.DocumentID = document.ID;
			mediaFileForCaption.RevisionID = document.LatestRevisionID;
			mediaFileForCaption.MediaFormat = MediaFile.FileFormat.WEBVTT;
			mediaFileForCaption.ContentType = MediaFile.FileContentType.Caption;
			mediaFileForCaption.DateModified = Core.DataSource.GetDataSourceTime(this.DataSourceName);

			// MediaFile.Insert goes back through the registry and builds a new data access object
			// for the same data source instead of reusing this one.
			mediaFileForCaption.Insert();
		}

		/// <summary>
		/// These hide the base members with MediaFile-typed versions that forward to the generic
		/// base methods and return their results unchanged.
		/// </summary>
		public new bool Insert(MediaFile mpMediaFile)
		{
			return base.Insert<MediaFile>(mpMediaFile);
		}

		public new long Update(MediaFile mpMediaFile)
		{
			return base.Update<MediaFile>(mpMediaFile);
		}

		public new bool Delete(MediaFile mpMediaFile)
		{
			return base.Delete<MediaFile>(mpMediaFile);
		}

	}
}
