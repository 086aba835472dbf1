/*
 * Maps one row of the link table between bids and documents to a serializable data object. Its
 * four long fields are bound to columns both by the map action and by initTableDef. No column is a
 * primary key and nothing is generated on save, so a caller must set mkplbidnum and itemnum before
 * saving. The unique index over that pair is what identifies a row.
 */
using System;

using Meldanix.Data;
using Meldanix.ADCU;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// Link table between bids and documents, with a link type and an extra value for each link.
	/// </summary>
	[Serializable]
	public sealed class mkplbidxdoc : Meldanix.Data.DataObject
	{

		/// <summary>
		/// Returns the shared static definition, the same for every instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Fields

		private long _mkplbidnum;
		/// <summary>
		/// Second column of the unique index. Together with mkplbidnum it is the only thing that
		/// identifies a row.
		/// </summary>
		private long _itemnum;
		/// <summary>
		/// linktype and extrainfo start at zero and are in no index defined here. Filtering by them
		/// alone gets no index support.
		/// </summary>
		private long _linktype;
		private long _extrainfo;
		#endregion

		#region Constructors

		public mkplbidxdoc( ) : base( )
		{
		}
		#endregion

		#region Methods

		public long mkplbidnum
		{
			get
			{
				return this._mkplbidnum;
			}
			set
			{
				setFieldIfDifferent(ref _mkplbidnum, value, "mkplbidnum");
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
				setFieldIfDifferent(ref _itemnum, value, "itemnum");
			}
		}
		public long linktype
		{
			get
			{
				return this._linktype;
			}
			set
			{
				setFieldIfDifferent(ref _linktype, value, "linktype");
			}
		}
		public long extrainfo
		{
			get
			{
				return this._extrainfo;
			}
			set
			{
				setFieldIfDifferent(ref _extrainfo, value, "extrainfo");
			}
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof( mkplbidxdoc ).Name;
				return _tableName;
			}
		}
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Binds all four fields by reference, in the same order as Columns.All and the columns
			// array.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn(ref _mkplbidnum, Columns.MKPLBIDNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _linktype, Columns.LINKTYPE);
				objectMapper.MapColumn(ref _extrainfo, Columns.EXTRAINFO);
			} );
		}
		/// <summary>
		/// No key is generated; the caller supplies both mkplbidnum and itemnum.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		/// <summary>
		/// This is false and SetMaxnumKey is empty, so no key path fills anything for this table. A
		/// row saved without setting both numbers keeps them at zero.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#endregion

		#region Columns
		public static class Columns
		{
			/// <summary>
			/// Built against _tableDef, so the outer class's static definition is created before
			/// these fields.
			/// </summary>
			public static readonly IntegerColumn MKPLBIDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLBIDNUM, _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
			public static readonly IntegerColumn LINKTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LINKTYPE, _tableDef);
			public static readonly IntegerColumn EXTRAINFO = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRAINFO, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				MKPLBIDNUM, ITEMNUM, LINKTYPE, EXTRAINFO });
		}
		#endregion

		#region Column Names
		public static class ColumnNames
		{
			public const string MKPLBIDNUM = "mkplbidnum";
			public const string ITEMNUM = "itemnum";
			public const string LINKTYPE = "linktype";
			public const string EXTRAINFO = "extrainfo";
		}
		#endregion

		#region TableDefinition
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition mkplbidnum = new ColumnDefinition("mkplbidnum", DataType.Integer);
				mkplbidnum.Property = "_mkplbidnum";
				// No column is marked primary or given a counter. Uniqueness rests on mkplbidxdoc1
				// alone.
				mkplbidnum.IsPrimary = false;
				mkplbidnum.IsIdentity = false;
				mkplbidnum.MaxNumKey = 0;

			ColumnDefinition itemnum = new ColumnDefinition("itemnum", DataType.Integer);
				itemnum.Property = "_itemnum";
				itemnum.IsPrimary = false;
				itemnum.IsIdentity = false;
				itemnum.MaxNumKey = 0;

			ColumnDefinition linktype = new ColumnDefinition("linktype", DataType.Integer);
				linktype.Property = "_linktype";
				linktype.IsPrimary = false;
				linktype.IsIdentity = false;
				linktype.MaxNumKey = 0;

			ColumnDefinition extrainfo = new ColumnDefinition("extrainfo", DataType.Integer);
				extrainfo.Property = "_extrainfo";
				extrainfo.IsPrimary = false;
				extrainfo.IsIdentity = false;
				extrainfo.MaxNumKey = 0;

			ColumnDefinition[] columns = new ColumnDefinition[] { mkplbidnum, itemnum, linktype, extrainfo };


			// Unique over bid and item only, so a document can be linked to a bid once; a second
			// link with a different linktype or extrainfo is rejected.
			IndexDefinition mkplbidxdoc1 = new IndexDefinition("mkplbidxdoc1", new ColumnDefinition[] { mkplbidnum, itemnum }, DbSpace.GeneralData);
				mkplbidxdoc1.IsUnique = true;

			IndexDefinition[] indexes = new IndexDefinition[] { mkplbidxdoc1 };


			return new TableDefinition("mkplbidxdoc", columns, indexes, DbSpace.GeneralData, typeof(mkplbidxdoc), "dranerel" );
		}
		#endregion

		/// <summary>
		/// Cache for TableName, filled from the type name on first read.
		/// </summary>
		private static string _tableName;
	}
}
