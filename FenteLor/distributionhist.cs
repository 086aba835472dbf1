using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
	/// <summary>
	/// Auto-generated class to manage CRUD operations for the distributionhist database table.
	/// </summary>
	[Serializable()]
	public sealed class distributionhist : DataObject
	{
		#region Class Members, Initialization, and Accessors

		/// <summary>
		/// Called by the DataObject infrastructure when initializing a new instance of this object or when loading an 
		/// instance of this object from a DatabaseDataReader.This should be used to define one or more mappings between
		/// private member variables in this instance to instances of DatabaseColumn in the associated TableDefinition.
		/// </summary>
		/// <param name="builder">A DatabaseColumnBuilder that can be used to define private member variable / database column mappings.</param>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			
			// Every column is mapped, including the date, so a field left out of this list would
			// not be read from or written to its column.
			builder.SetMapAction(new System.Action<IDataObjectMapper>((IDataObjectMapper objectMapper) => {
objectMapper.MapColumn(ref _distrequestnum, Columns.DISTREQUESTNUM);
			objectMapper.MapColumn(ref _requesttype, Columns.REQUESTTYPE);
			objectMapper.MapColumn(ref _requeststatus, Columns.REQUESTSTATUS);
			objectMapper.MapColumn(ref _completiondate, Columns.COMPLETIONDATE);
			objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			objectMapper.MapColumn(ref _processingid, Columns.PROCESSINGID);
			objectMapper.MapColumn(ref _retries, Columns.RETRIES);
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
	}));
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private long _distrequestnum;
		/// <summary>
		/// The number of this request.
		/// </summary>
		public long distrequestnum
		{
			get { return _distrequestnum; }
			set { this.setFieldIfDifferent(ref _distrequestnum, value, ColumnNames.DISTREQUESTNUM); }
		}		

		private long _requesttype;
		/// <summary>
		/// The type of request. See Meldanix.BMT.Constants.DISTRIBUTIONREQUEST.* for possible values.
		/// </summary>
		public long requesttype
		{
			get { return _requesttype; }
			set { this.setFieldIfDifferent(ref _requesttype, value, ColumnNames.REQUESTTYPE); }
		}		

		private long _requeststatus;
		/// <summary>
		/// The status of this request. See Meldanix.BMT.Constants.DISTRIBUTIONHIST.* for possible values.
		/// </summary>
		public long requeststatus
		{
			get { return _requeststatus; }
			set { this.setFieldIfDifferent(ref _requeststatus, value, ColumnNames.REQUESTSTATUS); }
		}		

		/// <summary>
		/// Starts from the shared schema default date rather than DateTime.MinValue, so a request
		/// not yet completed carries that default until a completion date is set.
		/// </summary>
		private DateTime _completiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Date on which this request was completed.
		/// </summary>
		public System.DateTime completiondate
		{
			get { return _completiondate; }
			set { this.setFieldIfDifferent(ref _completiondate, value, ColumnNames.COMPLETIONDATE); }
		}		

		private long _usernum;
		/// <summary>
		/// The person who was treating the data at the time.
		/// </summary>
		public long usernum
		{
			get { return _usernum; }
			set { this.setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
		}		

		private long _processingid;
		/// <summary>
		/// An optional id to identify the source of the request.
		/// </summary>
		public long processingid
		{
			get { return _processingid; }
			set { this.setFieldIfDifferent(ref _processingid, value, ColumnNames.PROCESSINGID); }
		}		

		private long _retries;
		/// <summary>
		/// The number of attempts to process this request.
		/// </summary>
		public long retries
		{
			get { return _retries; }
			set { this.setFieldIfDifferent(ref _retries, value, ColumnNames.RETRIES); }
		}		

		private long _itemnum;
		/// <summary>
		/// The item this record represents.
		/// </summary>
		public long itemnum
		{
			get { return _itemnum; }
			set { this.setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
		}		

		
		#endregion class members

		/// <summary>
		/// Table definition for distributionhist
		/// </summary>
		public static class Columns
		{
			/// <summary>The number of this request.</summary>
			public static readonly IntegerColumn DISTREQUESTNUM = DatabaseColumn.Create<IntegerColumn>( "distrequestnum", _tableDef );
			/// <summary>The type of request. See Meldanix.BMT.Constants.DISTRIBUTIONREQUEST.* for possible values.</summary>
			public static readonly IntegerColumn REQUESTTYPE = DatabaseColumn.Create<IntegerColumn>( "requesttype", _tableDef );
			/// <summary>The status of this request. See Meldanix.BMT.Constants.DISTRIBUTIONHIST.* for possible values.</summary>
			public static readonly IntegerColumn REQUESTSTATUS = DatabaseColumn.Create<IntegerColumn>( "requeststatus", _tableDef );
			/// <summary>Date on which this request was completed.</summary>
			public static readonly DateTimeColumn COMPLETIONDATE = DatabaseColumn.Create<DateTimeColumn>( "completiondate", _tableDef );
			/// <summary>The person who was treating the data at the time.</summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>( "usernum", _tableDef );
			/// <summary>An optional id to identify the source of the request.</summary>
			public static readonly IntegerColumn PROCESSINGID = DatabaseColumn.Create<IntegerColumn>( "processingid", _tableDef );
			/// <summary>The number of attempts to process this request.</summary>
			public static readonly IntegerColumn RETRIES = DatabaseColumn.Create<IntegerColumn>( "retries", _tableDef );
			/// <summary>The item this record represents.</summary>
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );
			/// <summary>Enumeration of all columns in distributionhist</summary>
			public static readonly AllColumns All = DatabaseColumn.Create( DISTREQUESTNUM, REQUESTTYPE, REQUESTSTATUS, COMPLETIONDATE, USERNUM, PROCESSINGID, RETRIES, ITEMNUM );
		}
		/// <summary>
		/// ColumnNames for distributionhist
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>The number of this request.</summary>
			public const string DISTREQUESTNUM = "distrequestnum";
			/// <summary>The type of request. See Meldanix.BMT.Constants.DISTRIBUTIONREQUEST.* for possible values.</summary>
			public const string REQUESTTYPE = "requesttype";
			/// <summary>The status of this request. See Meldanix.BMT.Constants.DISTRIBUTIONHIST.* for possible values.</summary>
			public const string REQUESTSTATUS = "requeststatus";
			/// <summary>Date on which this request was completed.</summary>
			public const string COMPLETIONDATE = "completiondate";
			/// <summary>The person who was treating the data at the time.</summary>
			public const string USERNUM = "usernum";
			/// <summary>An optional id to identify the source of the request.</summary>
			public const string PROCESSINGID = "processingid";
			/// <summary>The number of attempts to process this request.</summary>
			public const string RETRIES = "retries";
			/// <summary>The item this record represents.</summary>
			public const string ITEMNUM = "itemnum";
		}

		#region DataObject overrides

		/// <summary>
		/// Holds the cached name of this database table.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Returns the name of the database table this DataObject represents.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
					_tableName = typeof( distributionhist ).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Returns the table definition for this database table.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Set maxkeys for primary and composite-key tables.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		/// <summary>
		/// Indicates that the DataObject does or does not use non-standard key generation.Tables that use
		/// custom key generation logic should override this property to return true.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cd = new ColumnDefinition[ 8 ];
			cd[0] = new ColumnDefinition( "distrequestnum", DataType.INTEGER );
			cd[0].Property = "_distrequestnum";
			// No column is marked primary in this table. The unique index distributionhist1 is
			// what keeps request numbers from repeating.
			cd[0].IsPrimary = false;
			cd[0].IsIdentity = false;
			// MaxNumKey is zero on all eight columns, which matches the empty SetMaxnumKey.
			cd[0].MaxNumKey = 0;
			cd[1] = new ColumnDefinition( "requesttype", DataType.INTEGER );
			cd[1].Property = "_requesttype";
			cd[1].IsPrimary = false;
			cd[1].IsIdentity = false;
			cd[1].MaxNumKey = 0;
			cd[2] = new ColumnDefinition( "requeststatus", DataType.INTEGER );
			cd[2].Property = "_requeststatus";
			cd[2].IsPrimary = false;
			cd[2].IsIdentity = false;
			cd[2].MaxNumKey = 0;
			// This is the only DATETIME column. Its position in the array is also the position the
			// second index uses for it.
			cd[3] = new ColumnDefinition( "completiondate", DataType.DATETIME );
			cd[3].Property = "_completiondate";
			cd[3].IsPrimary = false;
			cd[3].IsIdentity = false;
			cd[3].MaxNumKey = 0;
			cd[4] = new ColumnDefinition( "usernum", DataType.INTEGER );
			cd[4].Property = "_usernum";
			cd[4].IsPrimary = false;
			cd[4].IsIdentity = false;
			cd[4].MaxNumKey = 0;
			cd[5] = new ColumnDefinition( "processingid", DataType.INTEGER );
			cd[5].Property = "_processingid";
			cd[5].IsPrimary = false;
			cd[5].IsIdentity = false;
			cd[5].MaxNumKey = 0;
			cd[6] = new ColumnDefinition( "retries", DataType.INTEGER );
			cd[6].Property = "_retries";
			cd[6].IsPrimary = false;
			cd[6].IsIdentity = false;
			cd[6].MaxNumKey = 0;
			cd[7] = new ColumnDefinition( "itemnum", DataType.INTEGER );
			cd[7].Property = "_itemnum";
			cd[7].IsPrimary = false;
			cd[7].IsIdentity = false;
			cd[7].MaxNumKey = 0;

			// Both indexes and the table live in the DOC space, unlike the two process tables,
			// which use DRANEREL.
			IndexDefinition[] id = new IndexDefinition[ 2 ];
			id[0] = new IndexDefinition( "distributionhist1", new ColumnDefinition[] { cd[0] }, DbSpace.DOC );
			// This unique index on distrequestnum stands in for a primary key, so inserting a
			// duplicate request number fails against this index.
			id[0].IsUnique = true;
			// The column is cloned so that setting a descending sort affects only the second
			// index. cd[0] itself stays in the column list and in distributionhist1 with its
			// default direction.
			ColumnDefinition descendingRequestNum = (ColumnDefinition)cd[0].Clone();
			descendingRequestNum.IndexSortDirection = OrderType.Descending;
			// The index is ordered by completion date first, then by request number from newest to
			// oldest within one date. It is not unique, because many requests can share a date.
			id[1] = new IndexDefinition( "distributionhist2", new ColumnDefinition[] { cd[3],descendingRequestNum }, DbSpace.DOC );

			// The final argument is "dranerel" even though the table is placed in DOC. This value is
			// the same in all three tables.
			return new TableDefinition( "distributionhist", cd, id, DbSpace.DOC, typeof(distributionhist), "dranerel" );
		}
		#endregion
	}
}
