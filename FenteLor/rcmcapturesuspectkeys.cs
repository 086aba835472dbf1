/*
 * Maps one row of the rcmcapturesuspectkeys table onto a DataObject with twelve backing fields,
 * ten integer and two character. initTableDef builds a static TableDefinition once, when the type
 * is first initialized, and GetTableDefinition returns it. The nested Columns class builds its
 * typed column objects against that same definition. Property setters pass changes through
 * setFieldIfDifferent with the column name, and InitializeColumns registers a map action that
 * binds each backing field by reference to its column object. Each column name is repeated as a
 * literal in the setters, Columns, ColumnNames, the map action and initTableDef, so all of these
 * must be kept in step.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class rcmcapturesuspectkeys: DataObject
	{
		#region Private Fields
		
		private long _itemnum;
		private long _batchnum;
		private long _keytypenum;
		/// <summary>
		/// Starts from the Common.Default string constant rather than null; updatedvalue starts the
		/// same way, while every long field starts at zero.
		/// </summary>
		private string _ocrreadvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private long _itempagenum;
		private long _zoneleft;
		private long _zonetop;
		private long _zoneright;
		private long _zonebottom;
		private long _suspectvalue;
		private string _updatedvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private long _recordnum;
		/// <summary>
		/// Built by a static field initializer, so the definition exists before any instance or any
		/// Columns member reads it, and all instances share this one object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Has no initializer; TableName fills it on first read.
		/// </summary>
		private static string _tableName;
		
		#endregion
		
		#region Constructor
		
		public rcmcapturesuspectkeys() : base()
		{
			
		}
		
		#endregion
		
		#region GetTableDefinition
		
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the shared static object, not a per-instance copy, so every instance reports
			// the same definition.
			return _tableDef;
		}
		#endregion
		
		#region Public Properties
		
		public long itemnum 
		{			
			get { return this._itemnum; }
			// setFieldIfDifferent gets the field by reference plus the column name; in this and
			// every setter below, that name must match the one used in Columns and initTableDef.
			set { this.setFieldIfDifferent(ref this._itemnum, value, "itemnum"); }
		}
		
		public long batchnum 
		{			
			get { return this._batchnum; }
			set { this.setFieldIfDifferent(ref this._batchnum, value, "batchnum"); }
		}
		
		public long keytypenum 
		{			
			get { return this._keytypenum; }
			set { this.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum"); }
		}
		
		public string ocrreadvalue 
		{			
			get { return this._ocrreadvalue; }
			// A null value is passed on as is; the default string applies only until the first
			// assignment.
			set { this.setFieldIfDifferent(ref this._ocrreadvalue, value, "ocrreadvalue"); }
		}
		
		public long itempagenum 
		{			
			get { return this._itempagenum; }
			set { this.setFieldIfDifferent(ref this._itempagenum, value, "itempagenum"); }
		}
		
		public long zoneleft 
		{			
			get { return this._zoneleft; }
			set { this.setFieldIfDifferent(ref this._zoneleft, value, "zoneleft"); }
		}
		
		public long zonetop 
		{			
			get { return this._zonetop; }
			set { this.setFieldIfDifferent(ref this._zonetop, value, "zonetop"); }
		}
		
		public long zoneright 
		{			
			get { return this._zoneright; }
			set { this.setFieldIfDifferent(ref this._zoneright, value, "zoneright"); }
		}
		
		public long zonebottom 
		{			
			get { return this._zonebottom; }
			set { this.setFieldIfDifferent(ref this._zonebottom, value, "zonebottom"); }
		}
		
		public long suspectvalue 
		{			
			get { return this._suspectvalue; }
			set { this.setFieldIfDifferent(ref this._suspectvalue, value, "suspectvalue"); }
		}
		
		public string updatedvalue 
		{			
			get { return this._updatedvalue; }
			set { this.setFieldIfDifferent(ref this._updatedvalue, value, "updatedvalue"); }
		}
		
		public long recordnum 
		{			
			get { return this._recordnum; }
			set { this.setFieldIfDifferent(ref this._recordnum, value, "recordnum"); }
		}
		#endregion
		
		#region Schema Refactoring
		
		/// <summary>
		/// Typed column objects, each created against _tableDef; reading any of them forces the
		/// outer type's static initialization first, so the definition is already built.
		/// </summary>
		public static class Columns
		{
        		public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", rcmcapturesuspectkeys._tableDef);
        		public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", rcmcapturesuspectkeys._tableDef);
        		public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", rcmcapturesuspectkeys._tableDef);
        		public static readonly Meldanix.Data.CharColumn OCRREADVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ocrreadvalue", rcmcapturesuspectkeys._tableDef);
        		public static readonly Meldanix.Data.IntegerColumn ITEMPAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itempagenum", rcmcapturesuspectkeys._tableDef);
        		public static readonly Meldanix.Data.IntegerColumn ZONELEFT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("zoneleft", rcmcapturesuspectkeys._tableDef);
        		public static readonly Meldanix.Data.IntegerColumn ZONETOP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("zonetop", rcmcapturesuspectkeys._tableDef);
        		public static readonly Meldanix.Data.IntegerColumn ZONERIGHT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("zoneright", rcmcapturesuspectkeys._tableDef);
        		public static readonly Meldanix.Data.IntegerColumn ZONEBOTTOM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("zonebottom", rcmcapturesuspectkeys._tableDef);
        		public static readonly Meldanix.Data.IntegerColumn SUSPECTVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("suspectvalue", rcmcapturesuspectkeys._tableDef);
        		public static readonly Meldanix.Data.CharColumn UPDATEDVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("updatedvalue", rcmcapturesuspectkeys._tableDef);
        		public static readonly Meldanix.Data.IntegerColumn RECORDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("recordnum", rcmcapturesuspectkeys._tableDef);
        		/// <summary>
        		/// Lists all twelve columns in the same order as the columns array in initTableDef;
        		/// reordering one without the other makes the two disagree.
        		/// </summary>
        		public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { ITEMNUM, BATCHNUM, KEYTYPENUM, OCRREADVALUE, ITEMPAGENUM, ZONELEFT, ZONETOP, ZONERIGHT, ZONEBOTTOM, SUSPECTVALUE, UPDATEDVALUE, RECORDNUM });
		}
		
		/// <summary>
		/// Plain string constants with the same names, usable where a compile-time constant is
		/// required, such as attribute arguments or switch case labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string BATCHNUM = "batchnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string OCRREADVALUE = "ocrreadvalue";
			public const string ITEMPAGENUM = "itempagenum";
			public const string ZONELEFT = "zoneleft";
			public const string ZONETOP = "zonetop";
			public const string ZONERIGHT = "zoneright";
			public const string ZONEBOTTOM = "zonebottom";
			public const string SUSPECTVALUE = "suspectvalue";
			public const string UPDATEDVALUE = "updatedvalue";
			public const string RECORDNUM = "recordnum";
		}
		
		public static string TableName
		{
			get
			{
				// On first read this takes the class name, giving "rcmcapturesuspectkeys", the
				// same literal passed to TableDefinition; renaming the class would change this
				// value but not that literal.
				if (_tableName == null)
				{
					_tableName = typeof(rcmcapturesuspectkeys).Name;
				}
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Registers a lambda that captures this and passes each backing field by reference, so
			// the mapper works on the field itself, and any value it writes there does not go
			// through setFieldIfDifferent.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
				{
										// Fields are mapped in the same order as the columns
										// array, from itemnum through recordnum.
										objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
										objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
										objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
										objectMapper.MapColumn(ref this._ocrreadvalue, Columns.OCRREADVALUE);
										objectMapper.MapColumn(ref this._itempagenum, Columns.ITEMPAGENUM);
										objectMapper.MapColumn(ref this._zoneleft, Columns.ZONELEFT);
										objectMapper.MapColumn(ref this._zonetop, Columns.ZONETOP);
										objectMapper.MapColumn(ref this._zoneright, Columns.ZONERIGHT);
										objectMapper.MapColumn(ref this._zonebottom, Columns.ZONEBOTTOM);
										objectMapper.MapColumn(ref this._suspectvalue, Columns.SUSPECTVALUE);
										objectMapper.MapColumn(ref this._updatedvalue, Columns.UPDATEDVALUE);
										objectMapper.MapColumn(ref this._recordnum, Columns.RECORDNUM);
				});
		}
		
		#endregion
		
		#region Primary Key
		
		/// <summary>
		/// Left empty; no column is marked primary or identity and every MaxNumKey is 0, so this
		/// type supplies no key value of its own.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
		#endregion
		
		#region initTableDef
		
		internal static TableDefinition initTableDef()
		{
			// One entry per column; the length 12 must equal the number of entries filled below
			// and the count listed in Columns.All.
			ColumnDefinition[] columns = new ColumnDefinition[12];

			// Property names the private backing field, with its underscore, not the public
			// property, so renaming a field means changing this string too.
			columns[0] = new ColumnDefinition("itemnum", DataType.Integer);
			columns[0].Property = "_itemnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;

			columns[1] = new ColumnDefinition("batchnum", DataType.Integer);
			columns[1].Property = "_batchnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			columns[2] = new ColumnDefinition("keytypenum", DataType.Integer);
			columns[2].Property = "_keytypenum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			// The two character columns, ocrreadvalue and updatedvalue, are declared with length
			// 255, and the integer columns take no length.
			columns[3] = new ColumnDefinition("ocrreadvalue", DataType.Char, 255);
			columns[3].Property = "_ocrreadvalue";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			columns[4] = new ColumnDefinition("itempagenum", DataType.Integer);
			columns[4].Property = "_itempagenum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;

			columns[5] = new ColumnDefinition("zoneleft", DataType.Integer);
			columns[5].Property = "_zoneleft";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;

			columns[6] = new ColumnDefinition("zonetop", DataType.Integer);
			columns[6].Property = "_zonetop";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;

			columns[7] = new ColumnDefinition("zoneright", DataType.Integer);
			columns[7].Property = "_zoneright";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;

			columns[8] = new ColumnDefinition("zonebottom", DataType.Integer);
			columns[8].Property = "_zonebottom";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;

			columns[9] = new ColumnDefinition("suspectvalue", DataType.Integer);
			columns[9].Property = "_suspectvalue";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;

			columns[10] = new ColumnDefinition("updatedvalue", DataType.Char, 255);
			columns[10].Property = "_updatedvalue";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;

			columns[11] = new ColumnDefinition("recordnum", DataType.Integer);
			columns[11].Property = "_recordnum";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;

			// Two single-column indexes, one on itemnum and one on batchnum, named from the table
			// name with suffixes 1 and 2; no other column is indexed.
			IndexDefinition[] indexes = new IndexDefinition[2];

			indexes[0] = new IndexDefinition("rcmcapturesuspectkeys1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Default);
			indexes[1] = new IndexDefinition("rcmcapturesuspectkeys2", new ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.Default);

			// Takes the table name again as a literal, together with the column and index arrays,
			// the default space and this type.
			return new TableDefinition("rcmcapturesuspectkeys", columns, indexes, Meldanix.Data.DbSpace.Default, typeof(rcmcapturesuspectkeys), "dranerel");
		}
		
		#endregion
	}
}
