namespace Meldanix.Core.Media.Data
{
	using System.Collections.Generic;

	using Meldanix.Data;
	using Meldanix.Data.Legacy;
	using Meldanix.Data.StaticQuery;
	using FenteLor;

	/// <summary>
	/// Execute statements on the DB's media-related tables.
	/// </summary>
	internal class MediaItemDataAccess : DataAccessBase, IMediaItemDataAccess
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MediaItemDataAccess"/> class.
		/// </summary>
		/// <param name="dataSourceName"></param>
		public MediaItemDataAccess(string dataSourceName) : base(dataSourceName)
		{
		}

		/// <summary>
		/// Insert the media row into the media table.
		/// </summary>
		/// <param name="media"></param>
		public void InsertMediaItem(MediaItem media)
		{
			NewDataOperation().Insert(media);
		}

		/// <summary>
		/// Select a media row from the database with a media ID
		/// </summary>
		/// <param name="mediaID">Media ID of the media to select</param>
		/// <returns>The media that was retrieved</returns>
		public MediaItem GetMediaItem(long mediaID)
		{
			return _mediaLookupByID.ExecuteAs<MediaItem>(NewDataOperation(), mediaID);
		}

		/// <summary>
		/// Select a media row from the database with an enumerable containing an number of IDs
		/// </summary>
		/// <param name="mediaIDs">An IEnumerable of IDs to search for</param>
		/// <returns>The matching MediaItems</returns>
		public MediaItemList GetMediaItemsByIDs(IEnumerable<long> mediaIDs)
		{
			var inClauseList = new InClauseList(EnumerableUtils.Convert<long, long>(mediaIDs, o => o));

			return _mediaLookupByIDs.ExecuteListAs<MediaItemList>(NewDataOperation(), inClauseList);
		}

		/// <summary>
		/// Select a media row from the database with a media name
		/// </summary>
		/// <param name="name">Name of the media record to select</param>
		/// <returns>The media that was retrieved</returns>
		public MediaItem GetMediaItem(string name)
		{
			return _mediaLookupByName.ExecuteAs<MediaItem>(NewDataOperation(), name);
		}

		/// <summary>
		/// Get all media that needs to be checked for any sort of cleanup. This query returns the media rows
		/// that have an associated media file with a cleanup status set.
		/// </summary>
		public MediaItemList GetMediaItemsThatNeedCleanup()
		{
			MediaItemList list = new MediaItemList();

			foreach (AggregateDataObject result in _mediaQueryNeedsCleanup.ExecuteList(NewDataOperation()))
			{
				list.Add(new MediaItem(DataSourceName, result.GetDataObject<mpmedia>()));
			}

			return list;
		}

		/// <summary>
		/// Update a MediaFile
		/// </summary>
		/// <param name="mpMediaFile">The MediaFile</param>
		/// <returns>How many rows were affected</returns>
		public long Update(MediaFile mpMediaFile)
		{
			return base.Update(mpMediaFile);
		}

		/// <summary>
		/// Update a MediaItem
		/// </summary>
		/// <param name="mpMedia">The MediaItem</param>
		/// <returns>How many rows were affected</returns>
		public long Update(MediaItem mpMedia)
		{
			return base.Update(mpMedia);
		}

		private static readonly IQuery _mediaLookupByID =
			Select
				.From<mpmedia>()
				.Where.Column(mpmedia.Columns.MPMEDIANUM).Equals.Value
				.EndQuery;

		private static readonly IQuery _mediaLookupByIDs =
			Select
				.From<mpmedia>()
				.Where.Column(mpmedia.Columns.MPMEDIANUM).In.Values
				.EndQuery;

		private static readonly IQuery _mediaLookupByName =
			Select
				.From<mpmedia>()
				.Where.Column(mpmedia.Columns.MPMEDIAID).Equals.Value
				.EndQuery;

		private static IQuery _mediaQueryNeedsCleanup =
			Select.Distinct
				.From<mpmedia>()
				.InnerJoin<mpmediafile>()
				.On.Column(mpmedia.Columns.MPMEDIANUM).Equals
						.Column(mpmediafile.Columns.MPMEDIANUM)
				.Where.Column(mpmediafile.Columns.CLEANUPSTATUS).NotEquals.ConstantValue(0)
				.EndQuery;
	}
}
