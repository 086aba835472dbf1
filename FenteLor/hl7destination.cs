/*
 * Maps one row of hl7destination onto typed properties: a name, a description, a port, flags, a
 * log file path, two minute counts, an admin user number and an item type number. A static
 * definition built at type initialization supplies the ten columns. The Columns objects are bound
 * to it, and InitializeColumns binds every field by ref for the mapper. Setters write through
 * setFieldIfDifferent, and SetMaxnumKey draws hl7destnum from the legacy key generator only while
 * it is zero.
 */
using System;
using System.Data.Common;
using Microsoft.Extensions.Logging;

using Meldanix.Data;

namespace FenteLor
{
	[System.Serializable]
	public sealed class hl7destination : DataObject
	{
		// Storage variables

		private long _hl7destnum;
		/// <summary>
		/// The integer fields are declared apart from the strings, but Columns, the mapper and
		/// initTableDef all list the columns in a different, interleaved order.
		/// </summary>
		private long _hl7destport;
		private long _flags;
		private long _disconminutes;
		private long _adminusernum;
		private long _retryminutes;
		private long _itemtypenum;
        /// <summary>
        /// The string fields start at the shared default string, not null, so a new object that has
        /// never been mapped still has a value in each of them.
        /// </summary>
        private string _hl7destname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7destdesc = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7logfile = Common.Default.ONBASE_DEFAULT_STRING;

        // TableDefinition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Table name
        private static string _tableName;

		public hl7destination()
		{
		}

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Declared in the same order as the ColumnDefinition array, and All keeps that order.
        /// Adding a column means updating this class, ColumnNames, the fields, the mapper delegate
        /// and initTableDef together.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn HL7DESTNUM    = DatabaseColumn.Create<IntegerColumn>("hl7destnum", _tableDef);
            public readonly static CharColumn    HL7DESTNAME   = DatabaseColumn.Create<CharColumn>  ("hl7destname", _tableDef);
            public readonly static CharColumn    HL7DESTDESC   = DatabaseColumn.Create<CharColumn>  ("hl7destdesc", _tableDef);
            public readonly static IntegerColumn HL7DESTPORT   = DatabaseColumn.Create<IntegerColumn>("hl7destport", _tableDef);
            public readonly static IntegerColumn FLAGS         = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public readonly static CharColumn    HL7LOGFILE    = DatabaseColumn.Create<CharColumn>  ("hl7logfile", _tableDef);
            public readonly static IntegerColumn DISCONMINUTES = DatabaseColumn.Create<IntegerColumn>("disconminutes", _tableDef);
            public readonly static IntegerColumn ADMINUSERNUM  = DatabaseColumn.Create<IntegerColumn>("adminusernum", _tableDef);
            public readonly static IntegerColumn RETRYMINUTES  = DatabaseColumn.Create<IntegerColumn>("retryminutes", _tableDef);
            public readonly static IntegerColumn ITEMTYPENUM   = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public readonly static AllColumns    All           = DatabaseColumn.Create(new DatabaseColumn[] { HL7DESTNUM, HL7DESTNAME, HL7DESTDESC, HL7DESTPORT, FLAGS, HL7LOGFILE, DISCONMINUTES, ADMINUSERNUM, RETRYMINUTES, ITEMTYPENUM, });
        }

        /// <summary>
        /// String copies of the column names. They must match the literals used in Columns, the
        /// setters and initTableDef exactly.
        /// </summary>
        public static class ColumnNames
        {
            public const string HL7DESTNUM = "hl7destnum";
            public const string HL7DESTNAME = "hl7destname";
            public const string HL7DESTDESC = "hl7destdesc";
            public const string HL7DESTPORT = "hl7destport";
            public const string FLAGS = "flags";
            public const string HL7LOGFILE = "hl7logfile";
            public const string DISCONMINUTES = "disconminutes";
            public const string ADMINUSERNUM = "adminusernum";
            public const string RETRYMINUTES = "retryminutes";
            public const string ITEMTYPENUM = "itemtypenum";
        }

		public long hl7destnum
		{
			get { return _hl7destnum; }
			// Each setter passes its column name as a literal. A renamed column must change here
			// as well as in ColumnNames.
			set { setFieldIfDifferent(ref _hl7destnum, value, "hl7destnum"); }
		}

		public string hl7destname
		{
			get { return _hl7destname; }
			set { setFieldIfDifferent(ref _hl7destname, value, "hl7destname"); }
		}

		public string hl7destdesc
		{
			get { return _hl7destdesc; }
			set { setFieldIfDifferent(ref _hl7destdesc, value, "hl7destdesc"); }
		}

		public long hl7destport
		{
			get { return _hl7destport; }
			set { setFieldIfDifferent(ref _hl7destport, value, "hl7destport"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		public string hl7logfile
		{
			get { return _hl7logfile; }
			set { setFieldIfDifferent(ref _hl7logfile, value, "hl7logfile"); }
		}

		public long disconminutes
		{
			get { return _disconminutes; }
			set { setFieldIfDifferent(ref _disconminutes, value, "disconminutes"); }
		}

		public long adminusernum
		{
			get { return _adminusernum; }
			set { setFieldIfDifferent(ref _adminusernum, value, "adminusernum"); }
		}

		public long retryminutes
		{
			get { return _retryminutes; }
			set { setFieldIfDifferent(ref _retryminutes, value, "retryminutes"); }
		}

		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}

        public static string TableName
        {
            get
            {
                // Returns the cached type name, which equals the table literal in initTableDef
                // only while the class name is unchanged.
                if (_tableName != null) return _tableName;
                _tableName = typeof(hl7destination).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Ten MapColumn calls, one per column. Each backing field is paired by ref with the
            // Columns object of the same name, so a field missing here is not mapped by this
            // delegate.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _hl7destnum, Columns.HL7DESTNUM);
                    objectMapper.MapColumn(ref _hl7destname, Columns.HL7DESTNAME);
                    objectMapper.MapColumn(ref _hl7destdesc, Columns.HL7DESTDESC);
                    objectMapper.MapColumn(ref _hl7destport, Columns.HL7DESTPORT);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _hl7logfile, Columns.HL7LOGFILE);
                    objectMapper.MapColumn(ref _disconminutes, Columns.DISCONMINUTES);
                    objectMapper.MapColumn(ref _adminusernum, Columns.ADMINUSERNUM);
                    objectMapper.MapColumn(ref _retryminutes, Columns.RETRYMINUTES);
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                });
        }


        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero marks a destination without a key yet. For example, a new object with
            // hl7destnum 0 gets a generated number, while one loaded with 7 keeps 7, and calling
            // again after generation changes nothing.
            if (this.hl7destnum == 0)
            {
                this.hl7destnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7Destination);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            // Setup the columns objects
            ColumnDefinition[] columns = new ColumnDefinition[10];
            // The only primary column and the only one with a nonzero MaxNumKey. Property must
            // spell the private field name exactly.
            columns[0] = new ColumnDefinition("hl7destnum", DataType.Integer);
            	columns[0].Property = "_hl7destnum";
            	columns[0].IsPrimary = true;
            	columns[0].IsIdentity = false;
       		    columns[0].MaxNumKey = 133;
            // The three string columns have declared widths of 32 for the name, 64 for the
            // description and 255 for the log file path.
            columns[1] = new ColumnDefinition("hl7destname", DataType.Char, 32);
            	columns[1].Property = "_hl7destname";
            	columns[1].IsPrimary = false;
            	columns[1].IsIdentity = false;
            	columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("hl7destdesc", DataType.Char, 64);
            	columns[2].Property = "_hl7destdesc";
            	columns[2].IsPrimary = false;
            	columns[2].IsIdentity = false;
            	columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("hl7destport", DataType.Integer);
            	columns[3].Property = "_hl7destport";
            	columns[3].IsPrimary = false;
            	columns[3].IsIdentity = false;
            	columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("flags", DataType.Integer);
            	columns[4].Property = "_flags";
            	columns[4].IsPrimary = false;
            	columns[4].IsIdentity = false;
            	columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("hl7logfile", DataType.Char, 255);
            	columns[5].Property = "_hl7logfile";
            	columns[5].IsPrimary = false;
            	columns[5].IsIdentity = false;
            	columns[5].MaxNumKey = 0;
            // The two minute counts are plain integers. No bounds or units are enforced in this
            // class.
            columns[6] = new ColumnDefinition("disconminutes", DataType.Integer);
            	columns[6].Property = "_disconminutes";
            	columns[6].IsPrimary = false;
            	columns[6].IsIdentity = false;
            	columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("adminusernum", DataType.Integer);
            	columns[7].Property = "_adminusernum";
            	columns[7].IsPrimary = false;
            	columns[7].IsIdentity = false;
            	columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("retryminutes", DataType.Integer);
            	columns[8].Property = "_retryminutes";
            	columns[8].IsPrimary = false;
            	columns[8].IsIdentity = false;
            	columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("itemtypenum", DataType.Integer);
            	columns[9].Property = "_itemtypenum";
            	columns[9].IsPrimary = false;
            	columns[9].IsIdentity = false;
            	columns[9].MaxNumKey = 0;

            // Setup the index objects
            IndexDefinition[] indexes = new IndexDefinition[0];

            // Create the table definition
            return new TableDefinition("hl7destination", columns, indexes, DbSpace.TABLE, typeof(hl7destination), "dranerel");
        }

	}
}
