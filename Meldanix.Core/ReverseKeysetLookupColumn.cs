using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
	/// <summary>
	/// Columns are read once per data source and cached under ReverseKeysetLookupColumnList; the
	/// setters change only the in-memory object.
	/// </summary>
	public class ReverseKeysetLookupColumn : CoreDataObjectContainerDataSourceBased<sqlookupcolumns>
	{
		private static readonly DatasourceLoader<ReverseKeysetLookupColumnList> _loader =
			new DatasourceLoader<ReverseKeysetLookupColumnList>( load );

		/// <summary>
		/// Marked as an error so no code can call it; only the loader creates instances.
		/// </summary>
		[Obsolete( "Do not use.", error: true )]
		public ReverseKeysetLookupColumn()
		{

		}

		#region Public Methods

		public static ReverseKeysetLookupColumnList GetReverseKeysetLookupColumns( string datasource )
		{
			return CoreUtility.GetDatasourceCollection( datasource, _loader,
														CacheKey.ReverseKeysetLookupColumnList );
		}

		private static ReverseKeysetLookupColumnList load( string datasource )
		{
			// Loading goes through the registered data-access service, which must be registered
			// before the first call for a data source.
			return ReverseKeysetLookupDataAccessRegistry.Instance.GetService()
				.Create( datasource )
				.GetReverseKeysetLookupColumns();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The ScanQueueID of the queue that this Column belongs to
		/// </summary>
		public long ScanQueueID
		{
			get { return this.dataObject.queuenum; }
			set { this.dataObject.queuenum = value; }
		}

		/// <summary>
		/// The Keyset ID
		/// </summary>
		public long KeysetID
		{
			get { return this.dataObject.keysetnum; }
			set { this.dataObject.keysetnum = value; }
		}

		/// <summary>
		/// The Sequence number of this column in comparison to other columns for this queue
		/// </summary>
		public long SequenceNumber
		{
			get { return this.dataObject.seqnum; }
			set { this.dataObject.seqnum = value; }
		}

		/// <summary>
		/// The Keyword Type ID defined for this Column
		/// </summary>
		public long KeywordTypeID
		{
			get { return this.dataObject.keytypenum; }
			set { this.dataObject.keytypenum = value; }
		}

		/// <summary>
		/// The width of this Column
		/// </summary>
		public long ColumnWidth
		{
			get { return this.dataObject.columnwidth; }
			set { this.dataObject.columnwidth = value; }
		}

		/// <summary>
		/// Whether or not this keyword is filterable on the reverse lookup window
		/// </summary>
		public bool IsSearchKeyword
		{
			get { return FlagUtility.IsFlagSet(
					this.dataObject.flags, ReverseKeysetColumnFlags.SearchKeyword ); }
		}

		/// <summary>
		/// Whether or not this keyword is a result column in the grid/datatable
		/// </summary>
		public bool IsResultKeyword
		{
			get { return FlagUtility.IsFlagSet(
					this.dataObject.flags, ReverseKeysetColumnFlags.ResultKeyword ); }
		}

		/// <summary>
		/// Whether or not this keyword is the last name field on an extended search 
		/// </summary>
		public bool IsLastNameExtendedSearch
		{
			get { return FlagUtility.IsFlagSet(
					this.dataObject.flags, ReverseKeysetColumnFlags.LastNameExtendedSearch ); }
		}

		/// <summary>
		/// Whether or not this keyword is the first name field on an extended search
		/// </summary>
		public bool IsFirstNameExtendedSearch
		{
			get { return FlagUtility.IsFlagSet(
				this.dataObject.flags, ReverseKeysetColumnFlags.FirstNameExtendedSearch ); }
		}

		/// <summary>
		/// Whether or not this keyword is an extended search, if it was not set
		/// in the keyset strategy, then it is not an extended search keyword
		/// </summary>
		public bool IsNoNameExtendedSearch
		{
			// True when neither name flag is set, whatever the other flags hold.
			get { return !IsLastNameExtendedSearch && !IsFirstNameExtendedSearch; }
		}

		public long ParentSequenceNumber
		{
			get { return this.dataObject.parentseqnum; }
			set { this.dataObject.parentseqnum = value; }
		}

		#endregion
	}

	public class ReverseKeysetLookupColumnList : DataObjectList<ReverseKeysetLookupColumn>
	{

	}
}
