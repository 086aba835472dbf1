/*
 * Maps one row of the ecpurchasejoblineitem table: a job number, a sequence number, an item
 * number, a start and end page and a status, all held as long fields that start at 0. It follows
 * the same pattern as ecpurchasejob. A static table definition is shared by GetTableDefinition and
 * the Columns handles, and a map action pairs each field with its column. The key is composite and
 * is never generated here, because SetMaxnumKey is empty, so both key values are whatever the
 * object was given.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class ecpurchasejoblineitem : DataObject
	{
		#region Public Properties
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long ecpurchasejobnum
		{
			get { return _ecpurchasejobnum; }
			set { setFieldIfDifferent( ref _ecpurchasejobnum, value, "ecpurchasejobnum" ); }
		}
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent( ref _seqnum, value, "seqnum" ); }
		}
		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent( ref _itemnum, value, "itemnum" ); }
		}
		public long pagestart
		{
			get { return _pagestart; }
			set { setFieldIfDifferent( ref _pagestart, value, "pagestart" ); }
		}
		/// <summary>
		/// Page values are stored as given. Nothing here checks that pageend is at least pagestart
		/// or that either is positive.
		/// </summary>
		public long pageend
		{
			get { return _pageend; }
			set { setFieldIfDifferent( ref _pageend, value, "pageend" ); }
		}
		public long lineitemstatus
		{
			get { return _lineitemstatus; }
			set { setFieldIfDifferent( ref _lineitemstatus, value, "lineitemstatus" ); }
		}

		#endregion Public Properties

		#region Private Properties
		/// <summary>
		/// All six fields are longs left at 0, so any value never set, key parts included, reads as
		/// 0.
		/// </summary>
		private long _ecpurchasejobnum;
		private long _seqnum;
		private long _itemnum;
		private long _pagestart;
		private long _pageend;
		private long _lineitemstatus;
		#endregion Private Properties

		#region Public Static Constants
		/// <summary>
		/// These handles are built against _tableDef, so reading them first runs the outer type
		/// initializer. For that reason initTableDef must not touch Columns.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn
						ECPURCHASEJOBNUM = DatabaseColumn.Create<IntegerColumn>( "ecpurchasejobnum", _tableDef ),
						SEQNUM = DatabaseColumn.Create<IntegerColumn>( "seqnum", _tableDef ),
						ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef ),
						PAGESTART = DatabaseColumn.Create<IntegerColumn>( "pagestart", _tableDef ),
						PAGEEND = DatabaseColumn.Create<IntegerColumn>( "pageend", _tableDef ),
						LINEITEMSTATUS = DatabaseColumn.Create<IntegerColumn>( "lineitemstatus", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[]
				{
					ECPURCHASEJOBNUM,
					SEQNUM,
					ITEMNUM,
					PAGESTART,
					PAGEEND,
					LINEITEMSTATUS
				} );
		}
		public static class ColumnNames
		{
			public const string ECPURCHASEJOBNUM = "ecpurchasejobnum";
			public const string SEQNUM = "seqnum";
			public const string ITEMNUM = "itemnum";
			public const string PAGESTART = "pagestart";
			public const string PAGEEND = "pageend";
			public const string LINEITEMSTATUS = "lineitemstatus";
		}
		#endregion Public Static Constants

		#region Table Information
		/// <summary>
		/// The lambda captures this instance and passes each field by ref, so every run of the
		/// mapper works directly on this object's six fields, in the same order as All.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn( ref _ecpurchasejobnum, ecpurchasejoblineitem.Columns.ECPURCHASEJOBNUM );
					objectMapper.MapColumn( ref _seqnum, ecpurchasejoblineitem.Columns.SEQNUM );
					objectMapper.MapColumn( ref _itemnum, ecpurchasejoblineitem.Columns.ITEMNUM );
					objectMapper.MapColumn( ref _pagestart, ecpurchasejoblineitem.Columns.PAGESTART );
					objectMapper.MapColumn( ref _pageend, ecpurchasejoblineitem.Columns.PAGEEND );
					objectMapper.MapColumn( ref _lineitemstatus, ecpurchasejoblineitem.Columns.LINEITEMSTATUS );
				} );
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		public static string TableName
		{
			get
			{
				if( _tableName == null )
				{
					_tableName = typeof( ecpurchasejoblineitem ).Name;
				}
				return _tableName;
			}
		}
		private static string _tableName = null;


		/// <summary>
		/// Generates nothing, so both parts of the composite key keep whatever values were set, or
		/// 0 if none was.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Whether or not the Table containing this DataObject type uses non-standard Key Generation, i.e. something other than the
		/// the default behavior of maintaining a row in the LegacyKeyGenerator table.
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
			// Both ecpurchasejobnum and seqnum are marked primary, so a row is identified by the
			// pair. For example, job 17 may hold seqnum 1, 2 and 3 as three separate rows.
			var columns = new ColumnDefinition[]
						{
							new ColumnDefinition( "ecpurchasejobnum", DataType.Integer ) { Property = "_ecpurchasejobnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "seqnum", DataType.Integer ) { Property = "_seqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "itemnum", DataType.Integer ) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "pagestart", DataType.Integer ) { Property = "_pagestart", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "pageend", DataType.Integer ) { Property = "_pageend", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
							new ColumnDefinition( "lineitemstatus", DataType.Integer ) { Property = "_lineitemstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
						};

			// The only index covers columns[0], ecpurchasejobnum, by array position and sets no
			// IsUnique. That fits the many rows one job number can have under the composite key.
			// Reordering the column array would move this index onto another column.
			var indexes = new IndexDefinition[]
						{
							new IndexDefinition( "ecpurchasejoblineitem1", new ColumnDefinition[] { columns[ 0 ] }, DbSpace.Data )
						};

			return new TableDefinition( "ecpurchasejoblineitem", columns, indexes, DbSpace.Data, typeof( ecpurchasejoblineitem ), "dranerel" );
		}
		#endregion Table Information
	}
}
