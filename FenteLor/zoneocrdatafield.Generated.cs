/*
 * Maps one row of the zoneocrdatafield table onto a serializable object whose twenty-five private
 * fields each back one column. Each public property returns its field and hands every write to the
 * base class's setFieldIfDifferent along with the column name. The static _tableDef is built once
 * by initTableDef and describes the columns, their types and string lengths, and two single-column
 * indexes. GetTableDefinition returns that definition, and every entry in Columns is created
 * against it. InitializeColumns binds each private field by reference to its Columns entry, so the
 * mapper reaches storage directly; no column is primary or identity, and key generation is a
 * no-op.
 */
using System;

using Meldanix.Data;

using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// Marked serializable, so runtime serialization copies the instance fields only; the static
	/// table definition, cached table name and column objects are not part of that state.
	/// </summary>
	[Serializable]
	public sealed class zoneocrdatafield : DataObject
	{
		// Instance member variables
		long _itemnum;
		long _itempagenum;
		long _keytypenum;
		long _zoneformfieldnum;
		/// <summary>
		/// String and DateTime fields start at the shared Common.Default values rather than at null
		/// or DateTime.MinValue, so an object that was never loaded holds those defaults; the long
		/// fields start at zero.
		/// </summary>
		System.String _ocrreadvalue = Common.Default.ONBASE_DEFAULT_STRING;
		long _confidence1;
		long _seqnum;
		long _usernum;
		System.DateTime _reviewtime = Common.Default.ONBASE_DEFAULT_DATETIME;
		long _groupid;
		System.String _aggregateguid = Common.Default.ONBASE_DEFAULT_STRING;
		long _batchnum;
		long _usermodified;
		System.String _updatedvalue = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The four zone fields are independent longs; nothing in this class relates left to right
		/// or top to bottom, so any ordering between them is left to the code that sets them.
		/// </summary>
		long _zoneleft;
		long _zonetop;
		long _zoneright;
		long _zonebottom;
		long _zonesubfieldseq;
		long _keywordlink1;
		long _keywordlink2;
		System.String _aggregateparent = Common.Default.ONBASE_DEFAULT_STRING;
		long _displaycolor;
		long _suspectcolor;
		long _extractlocale;
		/// <summary>
		/// Cache for TableName; it stays null until TableName is first read.
		/// </summary>
		static System.String _tableName;

		/// <summary>
		/// Gets the table definition for this DataObject
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the single static instance built during type initialization, so every object
			// shares one definition and any change made through it is seen by all instances.
			return _tableDef;
		}
				
		#region Public Properties
		public long itemnum
		{
			get { return this._itemnum; }
			// Every setter passes its field by reference plus the column name as a literal, and
			// the literal repeats the name used in ColumnNames and initTableDef, for example
			// "itemnum"; renaming a column means changing each copy together.
			set { base.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}
		
		public long itempagenum
		{
			get { return this._itempagenum; }
			set { base.setFieldIfDifferent(ref _itempagenum, value, "itempagenum"); }
		}
		
		public long keytypenum
		{
			get { return this._keytypenum; }
			set { base.setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
		}
		
		public long zoneformfieldnum
		{
			get { return this._zoneformfieldnum; }
			set { base.setFieldIfDifferent(ref _zoneformfieldnum, value, "zoneformfieldnum"); }
		}
		
		/// <summary>
		/// Backed by a Char column declared with length 255 in initTableDef, the same length as
		/// updatedvalue.
		/// </summary>
		public System.String ocrreadvalue
		{
			get { return this._ocrreadvalue; }
			set { base.setFieldIfDifferent(ref _ocrreadvalue, value, "ocrreadvalue"); }
		}
		
		public long confidence1
		{
			get { return this._confidence1; }
			set { base.setFieldIfDifferent(ref _confidence1, value, "confidence1"); }
		}
		
		public long seqnum
		{
			get { return this._seqnum; }
			set { base.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		
		public long usernum
		{
			get { return this._usernum; }
			set { base.setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}
		
		/// <summary>
		/// Maps to a DateTime column; an unloaded object reports the Common.Default datetime from
		/// the field initializer instead of a real time.
		/// </summary>
		public System.DateTime reviewtime
		{
			get { return this._reviewtime; }
			set { base.setFieldIfDifferent(ref _reviewtime, value, "reviewtime"); }
		}
		
		public long groupid
		{
			get { return this._groupid; }
			set { base.setFieldIfDifferent(ref _groupid, value, "groupid"); }
		}
		
		/// <summary>
		/// Stored as a Char column of length 50, as is aggregateparent, unlike the 255-character
		/// value columns.
		/// </summary>
		public System.String aggregateguid
		{
			get { return this._aggregateguid; }
			set { base.setFieldIfDifferent(ref _aggregateguid, value, "aggregateguid"); }
		}
		
		public long batchnum
		{
			get { return this._batchnum; }
			set { base.setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
		}
		
		public long usermodified
		{
			get { return this._usermodified; }
			set { base.setFieldIfDifferent(ref _usermodified, value, "usermodified"); }
		}
		
		public System.String updatedvalue
		{
			get { return this._updatedvalue; }
			set { base.setFieldIfDifferent(ref _updatedvalue, value, "updatedvalue"); }
		}
		
		public long zoneleft
		{
			get { return this._zoneleft; }
			set { base.setFieldIfDifferent(ref _zoneleft, value, "zoneleft"); }
		}
		
		public long zonetop
		{
			get { return this._zonetop; }
			set { base.setFieldIfDifferent(ref _zonetop, value, "zonetop"); }
		}
		
		public long zoneright
		{
			get { return this._zoneright; }
			set { base.setFieldIfDifferent(ref _zoneright, value, "zoneright"); }
		}
		
		public long zonebottom
		{
			get { return this._zonebottom; }
			set { base.setFieldIfDifferent(ref _zonebottom, value, "zonebottom"); }
		}
		
		public long zonesubfieldseq
		{
			get { return this._zonesubfieldseq; }
			set { base.setFieldIfDifferent(ref _zonesubfieldseq, value, "zonesubfieldseq"); }
		}
		
		public long keywordlink1
		{
			get { return this._keywordlink1; }
			set { base.setFieldIfDifferent(ref _keywordlink1, value, "keywordlink1"); }
		}
		
		public long keywordlink2
		{
			get { return this._keywordlink2; }
			set { base.setFieldIfDifferent(ref _keywordlink2, value, "keywordlink2"); }
		}
		
		public System.String aggregateparent
		{
			get { return this._aggregateparent; }
			set { base.setFieldIfDifferent(ref _aggregateparent, value, "aggregateparent"); }
		}
		
		public long displaycolor
		{
			get { return this._displaycolor; }
			set { base.setFieldIfDifferent(ref _displaycolor, value, "displaycolor"); }
		}
		
		public long suspectcolor
		{
			get { return this._suspectcolor; }
			set { base.setFieldIfDifferent(ref _suspectcolor, value, "suspectcolor"); }
		}
		
		/// <summary>
		/// Like the other long properties it maps to an Integer column; its entries in Columns,
		/// ColumnNames, InitializeColumns and initTableDef sit last in each list, matching the
		/// field order.
		/// </summary>
		public long extractlocale
		{
			get { return this._extractlocale; }
			set { base.setFieldIfDifferent(ref _extractlocale, value, "extractlocale"); }
		}
		#endregion
		

		#region Static Properties
		/// <summary>
		/// Gets the table name represented by this DataObject
		/// </summary>
		public static System.String TableName
		{
			get
			{
				// First call stores the CLR type name, which is the literal "zoneocrdatafield" and
				// equals the name given to the TableDefinition; later calls return the cached
				// string. Concurrent first calls each compute the same value, so the result does
				// not depend on which write lands.
				if (_tableName == null)
				{
					_tableName = typeof(zoneocrdatafield).Name;
				}
				return _tableName;
			}
		}
		#endregion
		
		#region Columns Struct
		/// <summary>
		/// Contains static references to all columns in the zoneocrdatafield table.
		/// These objects are used anywhere that a DatabaseColumn object is needed.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each column object is built from its ColumnNames constant and the outer _tableDef.
			/// These fields initialize when Columns is first touched, which also forces the outer
			/// static initializer to run, so _tableDef is already set as long as initTableDef
			/// itself never reads Columns; a read from there would see a null definition.
			/// </summary>
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.ITEMNUM, _tableDef);
			public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.ITEMPAGENUM, _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.KEYTYPENUM, _tableDef);
			public static readonly IntegerColumn ZONEFORMFIELDNUM = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.ZONEFORMFIELDNUM, _tableDef);
			/// <summary>
			/// The generic argument picks the column class: CharColumn pairs with a string field,
			/// IntegerColumn with a long and DateTimeColumn with a DateTime, following the field
			/// types mapped in InitializeColumns.
			/// </summary>
			public static readonly CharColumn OCRREADVALUE = DatabaseColumn.Create<CharColumn>(
				ColumnNames.OCRREADVALUE, _tableDef);
			public static readonly IntegerColumn CONFIDENCE1 = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.CONFIDENCE1, _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.SEQNUM, _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.USERNUM, _tableDef);
			public static readonly DateTimeColumn REVIEWTIME = DatabaseColumn.Create<DateTimeColumn>(
				ColumnNames.REVIEWTIME, _tableDef);
			public static readonly IntegerColumn GROUPID = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.GROUPID, _tableDef);
			public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>(
				ColumnNames.AGGREGATEGUID, _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.BATCHNUM, _tableDef);
			public static readonly IntegerColumn USERMODIFIED = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.USERMODIFIED, _tableDef);
			public static readonly CharColumn UPDATEDVALUE = DatabaseColumn.Create<CharColumn>(
				ColumnNames.UPDATEDVALUE, _tableDef);
			public static readonly IntegerColumn ZONELEFT = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.ZONELEFT, _tableDef);
			public static readonly IntegerColumn ZONETOP = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.ZONETOP, _tableDef);
			public static readonly IntegerColumn ZONERIGHT = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.ZONERIGHT, _tableDef);
			public static readonly IntegerColumn ZONEBOTTOM = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.ZONEBOTTOM, _tableDef);
			public static readonly IntegerColumn ZONESUBFIELDSEQ = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.ZONESUBFIELDSEQ, _tableDef);
			public static readonly IntegerColumn KEYWORDLINK1 = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.KEYWORDLINK1, _tableDef);
			public static readonly IntegerColumn KEYWORDLINK2 = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.KEYWORDLINK2, _tableDef);
			public static readonly CharColumn AGGREGATEPARENT = DatabaseColumn.Create<CharColumn>(
				ColumnNames.AGGREGATEPARENT, _tableDef);
			public static readonly IntegerColumn DISPLAYCOLOR = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.DISPLAYCOLOR, _tableDef);
			public static readonly IntegerColumn SUSPECTCOLOR = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.SUSPECTCOLOR, _tableDef);
			public static readonly IntegerColumn EXTRACTLOCALE = DatabaseColumn.Create<IntegerColumn>(
				ColumnNames.EXTRACTLOCALE, _tableDef);
			
			/// <summary>
			/// Bundles all 25 column objects in the same order as the table definition, for callers
			/// that need every column at once. Because it is declared after the individual fields
			/// and static initializers run in textual order, each element is already created when
			/// this array is built.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				ITEMNUM, ITEMPAGENUM, KEYTYPENUM, ZONEFORMFIELDNUM,
				OCRREADVALUE, CONFIDENCE1, SEQNUM, USERNUM,
				REVIEWTIME, GROUPID, AGGREGATEGUID, BATCHNUM,
				USERMODIFIED, UPDATEDVALUE, ZONELEFT, ZONETOP,
				ZONERIGHT, ZONEBOTTOM, ZONESUBFIELDSEQ, KEYWORDLINK1,
				KEYWORDLINK2, AGGREGATEPARENT, DISPLAYCOLOR, SUSPECTCOLOR,
				EXTRACTLOCALE
			});
		}
		#endregion
		
		#region ColumnNames Struct
		/// <summary>
		/// This class holds a constant for each column in the zoneocrdatafield table
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These are compile-time constants, so their values are copied into calling
			/// assemblies; changing one requires rebuilding callers. Each value equals the name
			/// given to the matching ColumnDefinition in initTableDef.
			/// </summary>
			public const string ITEMNUM = "itemnum";
			public const string ITEMPAGENUM = "itempagenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string ZONEFORMFIELDNUM = "zoneformfieldnum";
			public const string OCRREADVALUE = "ocrreadvalue";
			public const string CONFIDENCE1 = "confidence1";
			public const string SEQNUM = "seqnum";
			public const string USERNUM = "usernum";
			public const string REVIEWTIME = "reviewtime";
			public const string GROUPID = "groupid";
			public const string AGGREGATEGUID = "aggregateguid";
			public const string BATCHNUM = "batchnum";
			public const string USERMODIFIED = "usermodified";
			public const string UPDATEDVALUE = "updatedvalue";
			public const string ZONELEFT = "zoneleft";
			public const string ZONETOP = "zonetop";
			public const string ZONERIGHT = "zoneright";
			public const string ZONEBOTTOM = "zonebottom";
			public const string ZONESUBFIELDSEQ = "zonesubfieldseq";
			public const string KEYWORDLINK1 = "keywordlink1";
			public const string KEYWORDLINK2 = "keywordlink2";
			public const string AGGREGATEPARENT = "aggregateparent";
			public const string DISPLAYCOLOR = "displaycolor";
			public const string SUSPECTCOLOR = "suspectcolor";
			public const string EXTRACTLOCALE = "extractlocale";
		}
		#endregion
		
		#region Data Access
		/// <summary>
		/// Registers a map action with the builder rather than mapping immediately; the lambda
		/// captures this instance, so whenever the builder invokes it, the same object's fields are
		/// bound.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => 
			{
				// Passing each field by ref with its column gives the mapper the private storage
				// itself, so values written through these references do not pass through the
				// property setters or setFieldIfDifferent. The order follows the column list in
				// initTableDef.
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _zoneformfieldnum, Columns.ZONEFORMFIELDNUM);
				objectMapper.MapColumn(ref _ocrreadvalue, Columns.OCRREADVALUE);
				objectMapper.MapColumn(ref _confidence1, Columns.CONFIDENCE1);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _reviewtime, Columns.REVIEWTIME);
				objectMapper.MapColumn(ref _groupid, Columns.GROUPID);
				objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _usermodified, Columns.USERMODIFIED);
				objectMapper.MapColumn(ref _updatedvalue, Columns.UPDATEDVALUE);
				objectMapper.MapColumn(ref _zoneleft, Columns.ZONELEFT);
				objectMapper.MapColumn(ref _zonetop, Columns.ZONETOP);
				objectMapper.MapColumn(ref _zoneright, Columns.ZONERIGHT);
				objectMapper.MapColumn(ref _zonebottom, Columns.ZONEBOTTOM);
				objectMapper.MapColumn(ref _zonesubfieldseq, Columns.ZONESUBFIELDSEQ);
				objectMapper.MapColumn(ref _keywordlink1, Columns.KEYWORDLINK1);
				objectMapper.MapColumn(ref _keywordlink2, Columns.KEYWORDLINK2);
				objectMapper.MapColumn(ref _aggregateparent, Columns.AGGREGATEPARENT);
				objectMapper.MapColumn(ref _displaycolor, Columns.DISPLAYCOLOR);
				objectMapper.MapColumn(ref _suspectcolor, Columns.SUSPECTCOLOR);
				objectMapper.MapColumn(ref _extractlocale, Columns.EXTRACTLOCALE);
			});
		}

		/// <summary>
		/// This table needs no Max Key setup; nothing is done here
		/// </summary>
		/// <param name="dataSourceName">The DataSource qualifier to use when setting the Max Key</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Returns at once and ignores dataSourceName; every column is defined with MaxNumKey 0
			// and none is primary or identity, so there is no counter to seed.
			return;
		}

		/// <summary>
		/// Gets a bool stating whether or not this DataObject has a key that doesn't follow the standard generation method
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		#endregion


			#region Table Definition
		/// <summary>
		/// Built during type initialization; GetTableDefinition, the Columns entries and, through
		/// them, InitializeColumns all use this shared instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Builds a new definition on each call; the static field keeps the one made during type
		/// initialization, so a direct caller inside the assembly gets a separate object, not the
		/// shared one.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition itemnum = new ColumnDefinition("itemnum", DataType.Integer);
			// Property names the private backing field as a string, exactly "_itemnum" here, so
			// renaming a field also means updating this string in step.
			itemnum.Property = "_itemnum";
			itemnum.IsPrimary = false;
			itemnum.IsIdentity = false;
			// These settings repeat for every column below: not primary, not identity and
			// MaxNumKey 0, which is why SetMaxnumKey has nothing to do and the table has no
			// primary key of its own.
			itemnum.MaxNumKey = 0;

			ColumnDefinition itempagenum = new ColumnDefinition("itempagenum", DataType.Integer);
			itempagenum.Property = "_itempagenum";
			itempagenum.IsPrimary = false;
			itempagenum.IsIdentity = false;
			itempagenum.MaxNumKey = 0;

			ColumnDefinition keytypenum = new ColumnDefinition("keytypenum", DataType.Integer);
			keytypenum.Property = "_keytypenum";
			keytypenum.IsPrimary = false;
			keytypenum.IsIdentity = false;
			keytypenum.MaxNumKey = 0;

			ColumnDefinition zoneformfieldnum = new ColumnDefinition("zoneformfieldnum", DataType.Integer);
			zoneformfieldnum.Property = "_zoneformfieldnum";
			zoneformfieldnum.IsPrimary = false;
			zoneformfieldnum.IsIdentity = false;
			zoneformfieldnum.MaxNumKey = 0;

			// The third argument sets the Char length: 255 for ocrreadvalue and updatedvalue, 50
			// for aggregateguid and aggregateparent; numeric and date columns pass no length.
			ColumnDefinition ocrreadvalue = new ColumnDefinition("ocrreadvalue", DataType.Char, 255);
			ocrreadvalue.Property = "_ocrreadvalue";
			ocrreadvalue.IsPrimary = false;
			ocrreadvalue.IsIdentity = false;
			ocrreadvalue.MaxNumKey = 0;

			ColumnDefinition confidence1 = new ColumnDefinition("confidence1", DataType.Integer);
			confidence1.Property = "_confidence1";
			confidence1.IsPrimary = false;
			confidence1.IsIdentity = false;
			confidence1.MaxNumKey = 0;

			ColumnDefinition seqnum = new ColumnDefinition("seqnum", DataType.Integer);
			seqnum.Property = "_seqnum";
			seqnum.IsPrimary = false;
			seqnum.IsIdentity = false;
			seqnum.MaxNumKey = 0;

			ColumnDefinition usernum = new ColumnDefinition("usernum", DataType.Integer);
			usernum.Property = "_usernum";
			usernum.IsPrimary = false;
			usernum.IsIdentity = false;
			usernum.MaxNumKey = 0;

			// The only DateTime column; its ColumnDefinition type matches the DateTimeColumn in
			// Columns and the DateTime field.
			ColumnDefinition reviewtime = new ColumnDefinition("reviewtime", DataType.DateTime);
			reviewtime.Property = "_reviewtime";
			reviewtime.IsPrimary = false;
			reviewtime.IsIdentity = false;
			reviewtime.MaxNumKey = 0;

			ColumnDefinition groupid = new ColumnDefinition("groupid", DataType.Integer);
			groupid.Property = "_groupid";
			groupid.IsPrimary = false;
			groupid.IsIdentity = false;
			groupid.MaxNumKey = 0;

			ColumnDefinition aggregateguid = new ColumnDefinition("aggregateguid", DataType.Char, 50);
			aggregateguid.Property = "_aggregateguid";
			aggregateguid.IsPrimary = false;
			aggregateguid.IsIdentity = false;
			aggregateguid.MaxNumKey = 0;

			ColumnDefinition batchnum = new ColumnDefinition("batchnum", DataType.Integer);
			batchnum.Property = "_batchnum";
			batchnum.IsPrimary = false;
			batchnum.IsIdentity = false;
			batchnum.MaxNumKey = 0;

			ColumnDefinition usermodified = new ColumnDefinition("usermodified", DataType.Integer);
			usermodified.Property = "_usermodified";
			usermodified.IsPrimary = false;
			usermodified.IsIdentity = false;
			usermodified.MaxNumKey = 0;

			ColumnDefinition updatedvalue = new ColumnDefinition("updatedvalue", DataType.Char, 255);
			updatedvalue.Property = "_updatedvalue";
			updatedvalue.IsPrimary = false;
			updatedvalue.IsIdentity = false;
			updatedvalue.MaxNumKey = 0;

			ColumnDefinition zoneleft = new ColumnDefinition("zoneleft", DataType.Integer);
			zoneleft.Property = "_zoneleft";
			zoneleft.IsPrimary = false;
			zoneleft.IsIdentity = false;
			zoneleft.MaxNumKey = 0;

			ColumnDefinition zonetop = new ColumnDefinition("zonetop", DataType.Integer);
			zonetop.Property = "_zonetop";
			zonetop.IsPrimary = false;
			zonetop.IsIdentity = false;
			zonetop.MaxNumKey = 0;

			ColumnDefinition zoneright = new ColumnDefinition("zoneright", DataType.Integer);
			zoneright.Property = "_zoneright";
			zoneright.IsPrimary = false;
			zoneright.IsIdentity = false;
			zoneright.MaxNumKey = 0;

			ColumnDefinition zonebottom = new ColumnDefinition("zonebottom", DataType.Integer);
			zonebottom.Property = "_zonebottom";
			zonebottom.IsPrimary = false;
			zonebottom.IsIdentity = false;
			zonebottom.MaxNumKey = 0;

			ColumnDefinition zonesubfieldseq = new ColumnDefinition("zonesubfieldseq", DataType.Integer);
			zonesubfieldseq.Property = "_zonesubfieldseq";
			zonesubfieldseq.IsPrimary = false;
			zonesubfieldseq.IsIdentity = false;
			zonesubfieldseq.MaxNumKey = 0;

			ColumnDefinition keywordlink1 = new ColumnDefinition("keywordlink1", DataType.Integer);
			keywordlink1.Property = "_keywordlink1";
			keywordlink1.IsPrimary = false;
			keywordlink1.IsIdentity = false;
			keywordlink1.MaxNumKey = 0;

			ColumnDefinition keywordlink2 = new ColumnDefinition("keywordlink2", DataType.Integer);
			keywordlink2.Property = "_keywordlink2";
			keywordlink2.IsPrimary = false;
			keywordlink2.IsIdentity = false;
			keywordlink2.MaxNumKey = 0;

			ColumnDefinition aggregateparent = new ColumnDefinition("aggregateparent", DataType.Char, 50);
			aggregateparent.Property = "_aggregateparent";
			aggregateparent.IsPrimary = false;
			aggregateparent.IsIdentity = false;
			aggregateparent.MaxNumKey = 0;

			ColumnDefinition displaycolor = new ColumnDefinition("displaycolor", DataType.Integer);
			displaycolor.Property = "_displaycolor";
			displaycolor.IsPrimary = false;
			displaycolor.IsIdentity = false;
			displaycolor.MaxNumKey = 0;

			ColumnDefinition suspectcolor = new ColumnDefinition("suspectcolor", DataType.Integer);
			suspectcolor.Property = "_suspectcolor";
			suspectcolor.IsPrimary = false;
			suspectcolor.IsIdentity = false;
			suspectcolor.MaxNumKey = 0;

			ColumnDefinition extractlocale = new ColumnDefinition("extractlocale", DataType.Integer);
			extractlocale.Property = "_extractlocale";
			extractlocale.IsPrimary = false;
			extractlocale.IsIdentity = false;
			extractlocale.MaxNumKey = 0;

			
			// Each index covers a single column, itemnum here and batchnum in the next, and both
			// are placed in the same DbSpace as the table.
			IndexDefinition index_zoneocrdatafield1 = new IndexDefinition("zoneocrdatafield1", new ColumnDefinition[]{itemnum}, DbSpace.OnBaseData);
						
			IndexDefinition index_zoneocrdatafield2 = new IndexDefinition("zoneocrdatafield2", new ColumnDefinition[]{batchnum}, DbSpace.OnBaseData);
			
			// Column order in this array matches the field order, Columns.All and
			// InitializeColumns, and the indexes reuse the ColumnDefinition objects built above,
			// so those must exist before this call. The table name matches TableName, and
			// typeof(zoneocrdatafield) ties the definition back to this class.
			return new TableDefinition(
				"zoneocrdatafield",
				new ColumnDefinition[]{ itemnum, itempagenum, keytypenum, zoneformfieldnum, ocrreadvalue, confidence1, seqnum, usernum, reviewtime, groupid, aggregateguid, batchnum, usermodified, updatedvalue, zoneleft, zonetop, zoneright, zonebottom, zonesubfieldseq, keywordlink1, keywordlink2, aggregateparent, displaycolor, suspectcolor, extractlocale},
				new IndexDefinition[]{ index_zoneocrdatafield1, index_zoneocrdatafield2 },
				DbSpace.OnBaseData,
				typeof(zoneocrdatafield), "dranerel");
		}

		#endregion
	}
}
