/*
 * Maps rows of the datacapturestats table onto a serializable DataObject that holds twenty
 * numeric, string and DateTime fields. initTableDef builds the schema once into the static
 * _tableDef. The nested Columns class then reads _tableDef to create its typed column handles, so
 * the outer type's statics are initialized before any handle exists. Property setters route every
 * change through setFieldIfDifferent, while InitializeColumns gives the mapper the backing fields
 * by reference. SetMaxnumKey fills the datacapstatsnum primary key from the legacy key generator,
 * but only while that key is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class datacapturestats : DataObject
	{
		/// <summary>
		/// Typed column handles bound to _tableDef. Each string here is identical to the name of a
		/// ColumnDefinition built in initTableDef. All lists the twenty handles in the same order
		/// as the colDef array, so keep the two aligned when adding or removing a column.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef here runs the outer class's static initializer first, so
			/// initTableDef has completed before any handle is created. For the same reason,
			/// initTableDef must not read Columns: at that point these fields would still be null.
			/// </summary>
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn PAGECOUNT = DatabaseColumn.Create<IntegerColumn>("pagecount", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn CAPTUREPROCESSID = DatabaseColumn.Create<IntegerColumn>("captureprocessid", _tableDef);
			public static readonly CharColumn CAPTUREPROCESSNAME = DatabaseColumn.Create<CharColumn>("captureprocessname", _tableDef);
			public static readonly IntegerColumn CAPTUREPROCESSSTATUS = DatabaseColumn.Create<IntegerColumn>("captureprocessstatus", _tableDef);
			public static readonly IntegerColumn PAGESPROCESSED = DatabaseColumn.Create<IntegerColumn>("pagesprocessed", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
			public static readonly IntegerColumn ORIGINALITEMNUM = DatabaseColumn.Create<IntegerColumn>("originalitemnum", _tableDef);
			public static readonly IntegerColumn ORIGINALPAGECOUNT = DatabaseColumn.Create<IntegerColumn>("originalpagecount", _tableDef);
			public static readonly IntegerColumn ORIGINALITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("originalitemtypenum", _tableDef);
			/// <summary>
			/// The name string, the ColumnNames constant, the backing field, the map call and the
			/// ColumnDefinition all use this exact spelling. They are matched literally, so
			/// renaming only one of them breaks the link.
			/// </summary>
			public static readonly DateTimeColumn STARTPROCESSTTIME = DatabaseColumn.Create<DateTimeColumn>("startprocessttime", _tableDef);
			public static readonly DateTimeColumn ENDPROCESSTIME = DatabaseColumn.Create<DateTimeColumn>("endprocesstime", _tableDef);
			public static readonly IntegerColumn DATACAPSTATSNUM = DatabaseColumn.Create<IntegerColumn>("datacapstatsnum", _tableDef);
			public static readonly IntegerColumn TOTALOCRCHARS = DatabaseColumn.Create<IntegerColumn>("totalocrchars", _tableDef);
			public static readonly IntegerColumn AVGOCRCHARSPERPAGE = DatabaseColumn.Create<IntegerColumn>("avgocrcharsperpage", _tableDef);
			public static readonly CharColumn CAPTUREMACHINENAME = DatabaseColumn.Create<CharColumn>("capturemachinename", _tableDef);
			public static readonly IntegerColumn TERMINALSESSION = DatabaseColumn.Create<IntegerColumn>("terminalsession", _tableDef);
			public static readonly IntegerColumn PROCESSID = DatabaseColumn.Create<IntegerColumn>("processid", _tableDef);
			/// <summary>
			/// Aggregate of all twenty handles, in colDef order. It lets a caller address every
			/// column of the table at once instead of naming each one.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, PAGECOUNT, ITEMTYPENUM, CAPTUREPROCESSID, CAPTUREPROCESSNAME, CAPTUREPROCESSSTATUS, PAGESPROCESSED, BATCHNUM, QUEUENUM, ORIGINALITEMNUM, ORIGINALPAGECOUNT, ORIGINALITEMTYPENUM, STARTPROCESSTTIME, ENDPROCESSTIME, DATACAPSTATSNUM, TOTALOCRCHARS, AVGOCRCHARSPERPAGE, CAPTUREMACHINENAME, TERMINALSESSION, PROCESSID });
		}
 
		/// <summary>
		/// Compile-time constants for the same twenty names, usable where a const is required, such
		/// as in switch cases or attribute arguments. They are separate literals and are not
		/// derived from Columns, so a renamed column needs both updated.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string PAGECOUNT = "pagecount";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string CAPTUREPROCESSID = "captureprocessid";
			public const string CAPTUREPROCESSNAME = "captureprocessname";
			public const string CAPTUREPROCESSSTATUS = "captureprocessstatus";
			public const string PAGESPROCESSED = "pagesprocessed";
			public const string BATCHNUM = "batchnum";
			public const string QUEUENUM = "queuenum";
			public const string ORIGINALITEMNUM = "originalitemnum";
			public const string ORIGINALPAGECOUNT = "originalpagecount";
			public const string ORIGINALITEMTYPENUM = "originalitemtypenum";
			public const string STARTPROCESSTTIME = "startprocessttime";
			public const string ENDPROCESSTIME = "endprocesstime";
			public const string DATACAPSTATSNUM = "datacapstatsnum";
			public const string TOTALOCRCHARS = "totalocrchars";
			public const string AVGOCRCHARSPERPAGE = "avgocrcharsperpage";
			public const string CAPTUREMACHINENAME = "capturemachinename";
			public const string TERMINALSESSION = "terminalsession";
			public const string PROCESSID = "processid";
		}
 
		/// <summary>
		/// Schema shared by every instance, built once during static initialization.
		/// GetTableDefinition returns this same object, and the Columns handles are created against
		/// it.
		/// </summary>
		[NonSerialized]
		
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Cache behind TableName; it stays null until the first read of that property.
		/// </summary>
		private static string _tableName;
		
		/// <summary>
		/// Returns the shared static schema instead of building a new one, so every instance
		/// reports the same TableDefinition object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		// Public properties 
		
		private long _itemnum = 0;
		/// <summary>
		/// Every property below follows this pattern. The getter returns the backing field. The
		/// setter passes the field by ref, together with its column name, to setFieldIfDifferent,
		/// which sees the old and new value together. New objects start at 0 for numbers and at the
		/// Common.Default values for strings and dates.
		/// </summary>
		public long itemnum
		{
			get { return _itemnum; }
			set 
			{ 
				// The name string equals ColumnNames.ITEMNUM but is typed out separately, so a
				// column rename must also update this argument.
				setFieldIfDifferent(ref _itemnum, value, "itemnum");
			}
		} 
		
		private long _pagecount = 0;
		public long pagecount
		{
			get { return _pagecount; }
			set 
			{ 
				setFieldIfDifferent(ref _pagecount, value, "pagecount");
			}
		} 
		
		private long _itemtypenum = 0;
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set 
			{ 
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		} 
		
		private long _captureprocessid = 0;
		public long captureprocessid
		{
			get { return _captureprocessid; }
			set 
			{ 
				setFieldIfDifferent(ref _captureprocessid, value, "captureprocessid");
			}
		} 
		
		/// <summary>
		/// String fields start from the shared Common.Default string instead of null;
		/// capturemachinename does the same. initTableDef declares this column as Char with length
		/// 50.
		/// </summary>
		private string _captureprocessname = Common.Default.ONBASE_DEFAULT_STRING;
		public string captureprocessname
		{
			get { return _captureprocessname; }
			set 
			{ 
				setFieldIfDifferent(ref _captureprocessname, value, "captureprocessname");
			}
		} 
		
		private long _captureprocessstatus = 0;
		public long captureprocessstatus
		{
			get { return _captureprocessstatus; }
			set 
			{ 
				setFieldIfDifferent(ref _captureprocessstatus, value, "captureprocessstatus");
			}
		} 
		
		private long _pagesprocessed = 0;
		public long pagesprocessed
		{
			get { return _pagesprocessed; }
			set 
			{ 
				setFieldIfDifferent(ref _pagesprocessed, value, "pagesprocessed");
			}
		} 
		
		private long _batchnum = 0;
		public long batchnum
		{
			get { return _batchnum; }
			set 
			{ 
				setFieldIfDifferent(ref _batchnum, value, "batchnum");
			}
		} 
		
		private long _queuenum = 0;
		public long queuenum
		{
			get { return _queuenum; }
			set 
			{ 
				setFieldIfDifferent(ref _queuenum, value, "queuenum");
			}
		} 
		
		private long _originalitemnum = 0;
		public long originalitemnum
		{
			get { return _originalitemnum; }
			set 
			{ 
				setFieldIfDifferent(ref _originalitemnum, value, "originalitemnum");
			}
		} 
		
		private long _originalpagecount = 0;
		public long originalpagecount
		{
			get { return _originalpagecount; }
			set 
			{ 
				setFieldIfDifferent(ref _originalpagecount, value, "originalpagecount");
			}
		} 
		
		private long _originalitemtypenum = 0;
		public long originalitemtypenum
		{
			get { return _originalitemtypenum; }
			set 
			{ 
				setFieldIfDifferent(ref _originalitemtypenum, value, "originalitemtypenum");
			}
		} 
		
		/// <summary>
		/// Both DateTime fields start from Common.Default.ONBASE_DEFAULT_DATETIME rather than from
		/// default(DateTime). A row that never had its times set therefore carries that shared
		/// value.
		/// </summary>
		private DateTime _startprocessttime = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime startprocessttime
		{
			get { return _startprocessttime; }
			set 
			{ 
				setFieldIfDifferent(ref _startprocessttime, value, "startprocessttime");
			}
		} 
		
		private DateTime _endprocesstime = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime endprocesstime
		{
			get { return _endprocesstime; }
			set 
			{ 
				setFieldIfDifferent(ref _endprocesstime, value, "endprocesstime");
			}
		} 
		
		private long _datacapstatsnum = 0;
        /// <summary>
        /// Primary key of the row, where 0 means no key has been assigned yet. SetMaxnumKey
        /// generates a key only while this is 0, so a value assigned here before SetMaxnumKey runs
        /// is kept.
        /// </summary>
        public long datacapstatsnum
		{
			get { return _datacapstatsnum; }
			set 
			{ 
				setFieldIfDifferent(ref _datacapstatsnum, value, "datacapstatsnum");
			}
		} 
		
		private long _totalocrchars = 0;
		public long totalocrchars
		{
			get { return _totalocrchars; }
			set 
			{ 
				setFieldIfDifferent(ref _totalocrchars, value, "totalocrchars");
			}
		} 
		
		/// <summary>
		/// Stored as its own column. Nothing in this class computes it from totalocrchars or
		/// pagecount, so a caller must set it to keep the three consistent.
		/// </summary>
		private long _avgocrcharsperpage = 0;
		public long avgocrcharsperpage
		{
			get { return _avgocrcharsperpage; }
			set 
			{ 
				setFieldIfDifferent(ref _avgocrcharsperpage, value, "avgocrcharsperpage");
			}
		} 
		
		private string _capturemachinename = Common.Default.ONBASE_DEFAULT_STRING;
		public string capturemachinename
		{
			get { return _capturemachinename; }
			set 
			{ 
				setFieldIfDifferent(ref _capturemachinename, value, "capturemachinename");
			}
		} 
		
		private long _terminalsession = 0;
		public long terminalsession
		{
			get { return _terminalsession; }
			set 
			{ 
				setFieldIfDifferent(ref _terminalsession, value, "terminalsession");
			}
		} 
		
		private long _processid = 0;
        public long processid
		{
			get { return _processid; }
			set 
			{ 
				setFieldIfDifferent(ref _processid, value, "processid");
			}
		}

		/// <summary>
		/// Lazily caches the class name, which is the same text as the table name passed to
		/// TableDefinition in initTableDef. Renaming the class would change this value but not the
		/// schema's name.
		/// </summary>
		public static string TableName
        {
            get { return _tableName ?? (_tableName = typeof(datacapturestats).Name); }
        }

		/// <summary>
		/// Registers a per-instance map action. It binds each private backing field, by ref, to its
		/// Columns handle.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
            // The mapper receives the fields themselves rather than the properties, so values it
            // reads or writes here do not pass through the setters or setFieldIfDifferent. The
            // lambda captures this, tying each registration to one instance.
            builder.SetMapAction((objectMapper) =>
			    {
					objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
					objectMapper.MapColumn(ref this._pagecount, Columns.PAGECOUNT);
					objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
					objectMapper.MapColumn(ref this._captureprocessid, Columns.CAPTUREPROCESSID);
					objectMapper.MapColumn(ref this._captureprocessname, Columns.CAPTUREPROCESSNAME);
					objectMapper.MapColumn(ref this._captureprocessstatus, Columns.CAPTUREPROCESSSTATUS);
					objectMapper.MapColumn(ref this._pagesprocessed, Columns.PAGESPROCESSED);
					objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
					objectMapper.MapColumn(ref this._queuenum, Columns.QUEUENUM);
					objectMapper.MapColumn(ref this._originalitemnum, Columns.ORIGINALITEMNUM);
					objectMapper.MapColumn(ref this._originalpagecount, Columns.ORIGINALPAGECOUNT);
					objectMapper.MapColumn(ref this._originalitemtypenum, Columns.ORIGINALITEMTYPENUM);
					objectMapper.MapColumn(ref this._startprocessttime, Columns.STARTPROCESSTTIME);
					objectMapper.MapColumn(ref this._endprocesstime, Columns.ENDPROCESSTIME);
					objectMapper.MapColumn(ref this._datacapstatsnum, Columns.DATACAPSTATSNUM);
					objectMapper.MapColumn(ref this._totalocrchars, Columns.TOTALOCRCHARS);
					objectMapper.MapColumn(ref this._avgocrcharsperpage, Columns.AVGOCRCHARSPERPAGE);
					objectMapper.MapColumn(ref this._capturemachinename, Columns.CAPTUREMACHINENAME);
					objectMapper.MapColumn(ref this._terminalsession, Columns.TERMINALSESSION);
					objectMapper.MapColumn(ref this._processid, Columns.PROCESSID);
				});
		}
		
		/// <summary>
		/// Builds the schema from twenty ColumnDefinitions plus two indexes. Property holds the
		/// name of the backing field (with its underscore), not of the public property. Only index
		/// 14 is marked primary, and no column is an identity.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The index definitions below pick columns by their array position. Inserting or
			// reordering entries here silently changes which columns those indexes cover.
			var colDef = new ColumnDefinition[20];
			colDef[0] = new ColumnDefinition("itemnum", DataType.Integer);
			colDef[0].Property = "_itemnum";
			colDef[0].IsPrimary = false;
			colDef[0].IsIdentity = false;
			colDef[0].MaxNumKey = 0L;
			colDef[1] = new ColumnDefinition("pagecount", DataType.Integer);
			colDef[1].Property = "_pagecount";
			colDef[1].IsPrimary = false;
			colDef[1].IsIdentity = false;
			colDef[1].MaxNumKey = 0L;
			colDef[2] = new ColumnDefinition("itemtypenum", DataType.Integer);
			colDef[2].Property = "_itemtypenum";
			colDef[2].IsPrimary = false;
			colDef[2].IsIdentity = false;
			colDef[2].MaxNumKey = 0L;
			colDef[3] = new ColumnDefinition("captureprocessid", DataType.Integer);
			colDef[3].Property = "_captureprocessid";
			colDef[3].IsPrimary = false;
			colDef[3].IsIdentity = false;
			colDef[3].MaxNumKey = 0L;
			// This column and capturemachinename (at 255) are the only Char columns; both carry a
			// declared length as the third argument.
			colDef[4] = new ColumnDefinition("captureprocessname", DataType.Char, 50L);
			colDef[4].Property = "_captureprocessname";
			colDef[4].IsPrimary = false;
			colDef[4].IsIdentity = false;
			colDef[4].MaxNumKey = 0L;
			colDef[5] = new ColumnDefinition("captureprocessstatus", DataType.Integer);
			colDef[5].Property = "_captureprocessstatus";
			colDef[5].IsPrimary = false;
			colDef[5].IsIdentity = false;
			colDef[5].MaxNumKey = 0L;
			colDef[6] = new ColumnDefinition("pagesprocessed", DataType.Integer);
			colDef[6].Property = "_pagesprocessed";
			colDef[6].IsPrimary = false;
			colDef[6].IsIdentity = false;
			colDef[6].MaxNumKey = 0L;
			colDef[7] = new ColumnDefinition("batchnum", DataType.Integer);
			colDef[7].Property = "_batchnum";
			colDef[7].IsPrimary = false;
			colDef[7].IsIdentity = false;
			colDef[7].MaxNumKey = 0L;
			colDef[8] = new ColumnDefinition("queuenum", DataType.Integer);
			colDef[8].Property = "_queuenum";
			colDef[8].IsPrimary = false;
			colDef[8].IsIdentity = false;
			colDef[8].MaxNumKey = 0L;
			colDef[9] = new ColumnDefinition("originalitemnum", DataType.Integer);
			colDef[9].Property = "_originalitemnum";
			colDef[9].IsPrimary = false;
			colDef[9].IsIdentity = false;
			colDef[9].MaxNumKey = 0L;
			colDef[10] = new ColumnDefinition("originalpagecount", DataType.Integer);
			colDef[10].Property = "_originalpagecount";
			colDef[10].IsPrimary = false;
			colDef[10].IsIdentity = false;
			colDef[10].MaxNumKey = 0L;
			colDef[11] = new ColumnDefinition("originalitemtypenum", DataType.Integer);
			colDef[11].Property = "_originalitemtypenum";
			colDef[11].IsPrimary = false;
			colDef[11].IsIdentity = false;
			colDef[11].MaxNumKey = 0L;
			colDef[12] = new ColumnDefinition("startprocessttime", DataType.DateTime);
			colDef[12].Property = "_startprocessttime";
			colDef[12].IsPrimary = false;
			colDef[12].IsIdentity = false;
			colDef[12].MaxNumKey = 0L;
			colDef[13] = new ColumnDefinition("endprocesstime", DataType.DateTime);
			colDef[13].Property = "_endprocesstime";
			colDef[13].IsPrimary = false;
			colDef[13].IsIdentity = false;
			colDef[13].MaxNumKey = 0L;
			colDef[14] = new ColumnDefinition("datacapstatsnum", DataType.Integer);
			colDef[14].Property = "_datacapstatsnum";
			// datacapstatsnum is the single primary-key column. It is also the only column whose
			// MaxNumKey is non-zero.
			colDef[14].IsPrimary = true;
			colDef[14].IsIdentity = false;
			colDef[14].MaxNumKey = 1152L;
			colDef[15] = new ColumnDefinition("totalocrchars", DataType.Integer);
			colDef[15].Property = "_totalocrchars";
			colDef[15].IsPrimary = false;
			colDef[15].IsIdentity = false;
			colDef[15].MaxNumKey = 0L;
			colDef[16] = new ColumnDefinition("avgocrcharsperpage", DataType.Integer);
			colDef[16].Property = "_avgocrcharsperpage";
			colDef[16].IsPrimary = false;
			colDef[16].IsIdentity = false;
			colDef[16].MaxNumKey = 0L;
			colDef[17] = new ColumnDefinition("capturemachinename", DataType.Char, 255L);
			colDef[17].Property = "_capturemachinename";
			colDef[17].IsPrimary = false;
			colDef[17].IsIdentity = false;
			colDef[17].MaxNumKey = 0L;
			colDef[18] = new ColumnDefinition("terminalsession", DataType.Integer);
			colDef[18].Property = "_terminalsession";
			colDef[18].IsPrimary = false;
			colDef[18].IsIdentity = false;
			colDef[18].MaxNumKey = 0L;
			colDef[19] = new ColumnDefinition("processid", DataType.Integer);
			colDef[19].Property = "_processid";
			colDef[19].IsPrimary = false;
			colDef[19].IsIdentity = false;
			colDef[19].MaxNumKey = 0L;
			// Two unique indexes, both led by the primary key datacapstatsnum. Because that key
			// alone identifies a row, uniqueness over these wider column sets follows from it.
			var indexDef = new IndexDefinition[2];
			// Positions 14, 3, 5, 6, 12 and 13 resolve to datacapstatsnum, captureprocessid,
			// captureprocessstatus, pagesprocessed, startprocessttime and endprocesstime.
			indexDef[0] = new IndexDefinition("datacapturestats3", new[]{colDef[14], colDef[3], colDef[5], colDef[6], colDef[12], colDef[13]}, DbSpace.Dat10);
			indexDef[0].IsUnique = true;
			// Positions 14, 12, 13 and 17 resolve to datacapstatsnum, startprocessttime,
			// endprocesstime and capturemachinename.
			indexDef[1] = new IndexDefinition("datacapturestats4", new[]{colDef[14], colDef[12], colDef[13], colDef[17]}, DbSpace.Dat10);
			indexDef[1].IsUnique = true;
			// The table name string here must stay equal to the Columns name lookups' table and to
			// TableName. The type argument ties rows back to this class.
			return new TableDefinition("datacapturestats", colDef, indexDef, DbSpace.Dat10, typeof(datacapturestats), "dranerel");
		}

		/// <summary>
		/// Fills the primary key only when it is still 0. For example, a new object with
		/// datacapstatsnum 0 gets a key from KeyGenerator for the given data source, while an
		/// object already holding 42 keeps 42. The assignment goes through the property setter, so
		/// it is reported through setFieldIfDifferent like any other change.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (this.datacapstatsnum == 0)
			{
				this.datacapstatsnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DataCaptureStatsNum);
			}
		}
		
		/// <summary>
		/// Always false for this table, which leaves key assignment to the standard path that
		/// includes SetMaxnumKey.
		/// </summary>
		public override Boolean UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

	}

}
