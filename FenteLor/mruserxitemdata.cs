/*
 * Maps one row of the mruserxitemdata table, four integer columns held as long fields, to a
 * DataObject. initTableDef builds the static TableDefinition once, and every instance shares it.
 * The nested Columns class binds its typed column objects to that same definition.
 * InitializeColumns gives the mapper direct access to the backing fields. No column is marked
 * primary, and SetMaxnumKey does nothing.
 */
using System;
using Meldanix;
using Meldanix.Data;
using Meldanix.Types;
namespace FenteLor
{
	[Serializable]
	public sealed partial class mruserxitemdata : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return mruserxitemdata._tableDef;
		}

		public static class Columns
		{
			/// <summary>
			/// Each column is created against _tableDef. Reading that field first completes the
			/// outer class's static initialization, so these columns bind to the finished
			/// definition. initTableDef must not read Columns, or the columns would see _tableDef
			/// still null.
			/// </summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, mruserxitemdata._tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, mruserxitemdata._tableDef);
			public static readonly IntegerColumn LASTPAGEVIEWED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LASTPAGEVIEWED, mruserxitemdata._tableDef);
			public static readonly IntegerColumn VIEWSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIEWSTATUS, mruserxitemdata._tableDef);
			/// <summary>
			/// All lists the columns in the same order as the array in initTableDef and the map
			/// action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new[] {USERNUM, ITEMNUM, LASTPAGEVIEWED, VIEWSTATUS});
		}

		public static class ColumnNames
		{
			public const string USERNUM = "usernum";
			public const string ITEMNUM = "itemnum";
			public const string LASTPAGEVIEWED = "lastpageviewed";
			public const string VIEWSTATUS = "viewstatus";
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
	}
}
namespace FenteLor
{
	public sealed partial class mruserxitemdata : DataObject
	{

		private long _usernum;

		private long _itemnum;

		private long _lastpageviewed;

		private long _viewstatus;

		public long usernum
		{
			get
			{
				return this._usernum;
			}
			set
			{
				// Writes go through setFieldIfDifferent with the field passed by reference and its
				// column name, not by direct assignment. The other three setters follow the same
				// pattern.
				this.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
			}
		}

		public long itemnum
		{
			get
			{
				return this._itemnum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
			}
		}

		public long lastpageviewed
		{
			get
			{
				return this._lastpageviewed;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._lastpageviewed, value, "lastpageviewed");
			}
		}

		public long viewstatus
		{
			get
			{
				return this._viewstatus;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._viewstatus, value, "viewstatus");
			}
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Computed on first read and then cached. typeof(...).Name yields
					// "mruserxitemdata", the same string initTableDef passes as the table name.
					_tableName = typeof(mruserxitemdata).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn call receives a backing field by reference, so the mapper reads or
			// writes it without going through the property setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _lastpageviewed, Columns.LASTPAGEVIEWED);
				objectMapper.MapColumn(ref _viewstatus, Columns.VIEWSTATUS);
			});
		}
		/// <summary>
		/// Left empty: no column is primary and every MaxNumKey is 0, so there is no key value to
		/// draw.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{

		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[4];
			columns[0] = new ColumnDefinition("usernum", DataType.Integer);
			columns[0].Property = "_usernum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("itemnum", DataType.Integer);
			columns[1].Property = "_itemnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("lastpageviewed", DataType.Integer);
			columns[2].Property = "_lastpageviewed";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("viewstatus", DataType.Integer);
			columns[3].Property = "_viewstatus";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			IndexDefinition[] indices = new IndexDefinition[1];
			// The single index is not marked unique and covers itemnum, usernum and viewstatus in
			// that order. It picks columns by array position, so reordering the columns array
			// changes what it covers.
			indices[0] = new IndexDefinition("mruserxitemdata2", new ColumnDefinition[] {columns[1], columns[0], columns[3]}, DbSpace.Default);
			return new TableDefinition("mruserxitemdata", columns, indices, DbSpace.Default, typeof(mruserxitemdata), "dranerel");
		}
	}
}
