/*
 * Maps one row of the itemtypexref table onto an object. Private fields hold the row, and the
 * properties read them and send every write through setFieldIfDifferent. InitializeColumns binds
 * each field by reference to a typed column. One static table definition, built at type
 * initialization, is shared by all instances, the Columns class and GetTableDefinition. Rows are
 * keyed by xrefitemtypenum together with itemtypenum.
 */
using System;
using Meldanix.Data;
using FenteLor;
namespace FenteLor {
	[Serializable()]
	public sealed class itemtypexref : DataObject
	{
		private long _xrefitemtypenum;
		private long _itemtypenum;
		private long _xreftype;
		/// <summary>
		/// Starts from the shared default string in FenteLor.Common.Default instead of null; the
		/// long fields start at 0.
		/// </summary>
		private string _xrefname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static String _tableName;
		[NonSerialized()] private static TableDefinition _tableDef = initTableDef();

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		public long xrefitemtypenum
		{
			get
			{
				return _xrefitemtypenum;
			}
			set
			{
				// Passes the backing field by reference and the property name, so the base class
				// performs the write instead of a direct assignment here; every setter in this
				// class follows this pattern.
				setFieldIfDifferent<long>(ref _xrefitemtypenum, value, "xrefitemtypenum");
			} 
		}
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
			} 
		}
		public long xreftype
		{
			get
			{
				return _xreftype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _xreftype, value, "xreftype");
			} 
		}
		public string xrefname
		{
			get
			{
				return _xrefname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _xrefname, value, "xrefname");
			} 
		}
		public static String TableName
		{
			get
			{
				// Set on first read to typeof(itemtypexref).Name, which is "itemtypexref", the
				// same text initTableDef passes as the table name; renaming the class would make
				// the two differ.
				if( _tableName == null )
				{
					_tableName = typeof(itemtypexref).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// The lambda captures this, so each MapColumn call reaches this instance's own field
			// by reference.
			builder.SetMapAction(objectMapper =>{
				objectMapper.MapColumn( ref this._xrefitemtypenum, Columns.XREFITEMTYPENUM );
				objectMapper.MapColumn( ref this._itemtypenum, Columns.ITEMTYPENUM );
				objectMapper.MapColumn( ref this._xreftype, Columns.XREFTYPE );
				objectMapper.MapColumn( ref this._xrefname, Columns.XREFNAME );
			});
		}
		public override void SetMaxnumKey(string dataSourceName) {
		}
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		public static class Columns
		{
			/// <summary>
			/// nameof yields the property name, which must equal the column name literal in
			/// initTableDef; renaming a property changes only this side.
			/// </summary>
			public static readonly IntegerColumn XREFITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( nameof(itemtypexref.xrefitemtypenum), _tableDef );
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( nameof(itemtypexref.itemtypenum), _tableDef );
			public static readonly IntegerColumn XREFTYPE = DatabaseColumn.Create<IntegerColumn>( nameof(itemtypexref.xreftype), _tableDef );
			public static readonly CharColumn XREFNAME = DatabaseColumn.Create<CharColumn>( nameof(itemtypexref.xrefname), _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
				XREFITEMTYPENUM,
				ITEMTYPENUM,
				XREFTYPE,
				XREFNAME,
			} );
		}

		public static class ColumnNames
		{
			public const string XREFITEMTYPENUM = nameof(itemtypexref.xrefitemtypenum);
			public const string ITEMTYPENUM = nameof(itemtypexref.itemtypenum);
			public const string XREFTYPE = nameof(itemtypexref.xreftype);
			public const string XREFNAME = nameof(itemtypexref.xrefname);
		}

		internal static TableDefinition initTableDef()
		{
			var columns = new ColumnDefinition[] { 
				new ColumnDefinition("xrefitemtypenum", DataType.INTEGER)
				{
					// Property names the private field as plain text, so renaming _xrefitemtypenum
					// means editing this string. With itemtypenum also marked primary, the key has
					// two columns.
					Property = "_xrefitemtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("itemtypenum", DataType.INTEGER)
				{
					Property = "_itemtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("xreftype", DataType.INTEGER)
				{
					Property = "_xreftype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("xrefname", DataType.CHAR, 50 )
				{
					Property = "_xrefname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
			// Takes columns[1] then columns[0], so the unique index runs itemtypenum then
			// xrefitemtypenum, the reverse of the definition order; reordering the array above
			// would change which columns it covers.
			var indexes = new IndexDefinition[] {
			new IndexDefinition("itemtypexref1", new ColumnDefinition[]{ columns[1], columns[0] }, DbSpace.DRANEREL_DATA_DEFAULT) { IsUnique = true }
			};
			return new TableDefinition( "itemtypexref", columns, indexes, DbSpace.DRANEREL_DATA_DEFAULT, typeof(itemtypexref), "dranerel" );
		}
	}
}
