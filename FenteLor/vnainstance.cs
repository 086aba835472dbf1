using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Represents the table vnainstance in the schema.
    /// </summary>
    [Serializable()]
    public sealed class vnainstance : DataObject
    {
        /// <summary>
        /// Gets the TableDefinition for vnainstance.
        /// </summary>
        /// <returns>The TableDefinition for this instance.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Shared by every vnainstance; the key columns and unique indexes declared there
            // govern all rows.
            return vnainstance._tableDef;
        }

        /// <summary>
        /// Gets static strongly-typed columns for the vnainstance schema object.
        /// </summary>
        /// <remarks>
        /// <para>The columns are static fields, 
        /// so IntelliSense is supported in assigning DatabaseColumns to query column lists.</para>
        /// <example>This code shows how to use the strongly-typed DatabaseColumns.
        /// <code>
        /// DataTable dt = DBUtilities.QueryTable("DataSource",
        ///		vnainstance.Columns.VNAINSTANCENUM, vnainstance.Columns.VNASERIESNUM);
        /// </code>
        /// </example>
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// Static strongly-typed int column in the vnainstance schema object.
            /// </summary>
            public static readonly IntegerColumn VNAINSTANCENUM = DatabaseColumn.Create<IntegerColumn>("vnainstancenum", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnainstance schema object.
            /// </summary>
            public static readonly IntegerColumn VNASERIESNUM = DatabaseColumn.Create<IntegerColumn>("vnaseriesnum", _tableDef);

            /// <summary>
            /// Static strongly-typed char column in the vnainstance schema object.
            /// </summary>
            public static readonly CharColumn SOPINSTANCEUID = DatabaseColumn.Create<CharColumn>("sopinstanceuid", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnainstance schema object.
            /// </summary>
            public static readonly IntegerColumn VNASOPCLASSNUM = DatabaseColumn.Create<IntegerColumn>("vnasopclassnum", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnainstance schema object.
            /// </summary>
            public static readonly IntegerColumn VNAXFERSYNTAXNUM = DatabaseColumn.Create<IntegerColumn>("vnaxfersyntaxnum", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnainstance schema object.
            /// </summary>
            public static readonly IntegerColumn DICOMINSTANCENUM = DatabaseColumn.Create<IntegerColumn>("dicominstancenum", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnainstance schema object.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnainstance schema object.
            /// </summary>
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);

            /// <summary>
            /// Static strongly-typed char column in the vnainstance schema object.
            /// </summary>
            public static readonly CharColumn HASHVALUE = DatabaseColumn.Create<CharColumn>("hashvalue", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnainstance schema object.
            /// </summary>
            public static readonly IntegerColumn VNAREVNUM = DatabaseColumn.Create<IntegerColumn>("vnarevnum", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnainstance schema object.
            /// </summary>
            public static readonly IntegerColumn VNAREVSTATUS = DatabaseColumn.Create<IntegerColumn>("vnarevstatus", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnainstance schema object.
            /// </summary>
            public static readonly IntegerColumn VNAREVREASON = DatabaseColumn.Create<IntegerColumn>("vnarevreason", _tableDef);

            /// <summary>
            /// Static strongly-typed datetime column in the vnainstance schema object.
            /// </summary>
            public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);


            /// <summary>
            /// Represents all columns in the vnainstance table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {VNAINSTANCENUM, VNASERIESNUM, SOPINSTANCEUID, VNASOPCLASSNUM, VNAXFERSYNTAXNUM, DICOMINSTANCENUM, ITEMNUM, ITEMPAGENUM, HASHVALUE, VNAREVNUM, VNAREVSTATUS, VNAREVREASON, CREATEDATE});		
        }

        /// <summary>
        /// Strongly-typed column names for vnainstance.
        /// </summary>
        /// <remarks>
        /// Can be used whenever a column name must be defined as a constant, like in a case statement or an attribute.
        /// </remarks>
        /// <example>
        /// <code>
        /// [DataObjectField(true)]
        /// [DataColumn(vnainstance.ColumnNames.VNAINSTANCENUM, Length=4)]
        /// </code>
        /// </example>
        public static class ColumnNames
        {
            /// <summary>
            /// Strongly-typed column name for the vnainstancenum column.
            /// </summary>
            public const string VNAINSTANCENUM = "vnainstancenum";

            /// <summary>
            /// Strongly-typed column name for the vnaseriesnum column.
            /// </summary>
            public const string VNASERIESNUM = "vnaseriesnum";

            /// <summary>
            /// Strongly-typed column name for the sopinstanceuid column.
            /// </summary>
            public const string SOPINSTANCEUID = "sopinstanceuid";

            /// <summary>
            /// Strongly-typed column name for the vnasopclassnum column.
            /// </summary>
            public const string VNASOPCLASSNUM = "vnasopclassnum";

            /// <summary>
            /// Strongly-typed column name for the vnaxfersyntaxnum column.
            /// </summary>
            public const string VNAXFERSYNTAXNUM = "vnaxfersyntaxnum";

            /// <summary>
            /// Strongly-typed column name for the dicominstancenum column.
            /// </summary>
            public const string DICOMINSTANCENUM = "dicominstancenum";

            /// <summary>
            /// Strongly-typed column name for the itemnum column.
            /// </summary>
            public const string ITEMNUM = "itemnum";

            /// <summary>
            /// Strongly-typed column name for the itempagenum column.
            /// </summary>
            public const string ITEMPAGENUM = "itempagenum";

            /// <summary>
            /// Strongly-typed column name for the hashvalue column.
            /// </summary>
            public const string HASHVALUE = "hashvalue";

            /// <summary>
            /// Strongly-typed column name for the vnarevnum column.
            /// </summary>
            public const string VNAREVNUM = "vnarevnum";

            /// <summary>
            /// Strongly-typed column name for the vnarevstatus column.
            /// </summary>
            public const string VNAREVSTATUS = "vnarevstatus";

            /// <summary>
            /// Strongly-typed column name for the vnarevreason column.
            /// </summary>
            public const string VNAREVREASON = "vnarevreason";

            /// <summary>
            /// Strongly-typed column name for the createdate column.
            /// </summary>
            public const string CREATEDATE = "createdate";
        }

        /// <summary>
        /// vnainstancenum in table vnainstance
        /// </summary>
        public long vnainstancenum {
            get { return _vnainstancenum; }
            set { setFieldIfDifferent<long>(ref _vnainstancenum, value, "vnainstancenum"); }
        }

        private long _vnainstancenum;

        /// <summary>
        /// vnaseriesnum in table vnainstance
        /// </summary>
        public long vnaseriesnum {
            get { return _vnaseriesnum; }
            set { setFieldIfDifferent<long>(ref _vnaseriesnum, value, "vnaseriesnum"); }
        }

        private long _vnaseriesnum;

        /// <summary>
        /// sopinstanceuid in table vnainstance
        /// </summary>
        public string sopinstanceuid {
            get { return _sopinstanceuid; }
            set { setFieldIfDifferent<string>(ref _sopinstanceuid, value, "sopinstanceuid"); }
        }

        /// <summary>
        /// Unset text columns start from the shared default string so that a new row never holds
        /// null in sopinstanceuid.
        /// </summary>
        private string _sopinstanceuid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// vnasopclassnum in table vnainstance
        /// </summary>
        public long vnasopclassnum {
            get { return _vnasopclassnum; }
            set { setFieldIfDifferent<long>(ref _vnasopclassnum, value, "vnasopclassnum"); }
        }

        private long _vnasopclassnum;

        /// <summary>
        /// vnaxfersyntaxnum in table vnainstance
        /// </summary>
        public long vnaxfersyntaxnum {
            get { return _vnaxfersyntaxnum; }
            set { setFieldIfDifferent<long>(ref _vnaxfersyntaxnum, value, "vnaxfersyntaxnum"); }
        }

        private long _vnaxfersyntaxnum;

        /// <summary>
        /// dicominstancenum in table vnainstance
        /// </summary>
        public long dicominstancenum {
            get { return _dicominstancenum; }
            set { setFieldIfDifferent<long>(ref _dicominstancenum, value, "dicominstancenum"); }
        }

        private long _dicominstancenum;

        /// <summary>
        /// itemnum in table vnainstance
        /// </summary>
        public long itemnum {
            get { return _itemnum; }
            set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
        }

        private long _itemnum;

        /// <summary>
        /// itempagenum in table vnainstance
        /// </summary>
        public long itempagenum {
            get { return _itempagenum; }
            set { setFieldIfDifferent<long>(ref _itempagenum, value, "itempagenum"); }
        }

        private long _itempagenum;

        /// <summary>
        /// hashvalue in table vnainstance
        /// </summary>
        public string hashvalue {
            get { return _hashvalue; }
            set { setFieldIfDifferent<string>(ref _hashvalue, value, "hashvalue"); }
        }

        /// <summary>
        /// Hash values start at the default string; this column is part of the unique index
        /// vnainstance2, so two new rows left at the default may collide if the other indexed
        /// columns match too.
        /// </summary>
        private string _hashvalue = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// vnarevnum in table vnainstance
        /// </summary>
        public long vnarevnum {
            get { return _vnarevnum; }
            set { setFieldIfDifferent<long>(ref _vnarevnum, value, "vnarevnum"); }
        }

        private long _vnarevnum;

        /// <summary>
        /// vnarevstatus in table vnainstance
        /// </summary>
        public long vnarevstatus {
            get { return _vnarevstatus; }
            set { setFieldIfDifferent<long>(ref _vnarevstatus, value, "vnarevstatus"); }
        }

        private long _vnarevstatus;

        /// <summary>
        /// vnarevreason in table vnainstance
        /// </summary>
        public long vnarevreason {
            get { return _vnarevreason; }
            set { setFieldIfDifferent<long>(ref _vnarevreason, value, "vnarevreason"); }
        }

        private long _vnarevreason;

        /// <summary>
        /// createdate in table vnainstance
        /// </summary>
        public DateTime createdate {
            get { return _createdate; }
            set { setFieldIfDifferent<DateTime>(ref _createdate, value, "createdate"); }
        }

        /// <summary>
        /// Rows not given a creation date are saved with the shared default date, not
        /// DateTime.MinValue unless that is what the default holds.
        /// </summary>
        private DateTime _createdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        private static string _tableName;

        ///<summary> 
        /// The name of the table being modeled by this object: vnainstance
        ///</summary> 
        public static string TableName { 
            get {
                // Lazy and unlocked; concurrent first reads can race, but each writes the same
                // type name.
                if (_tableName == null) {
                    _tableName = (typeof(vnainstance)).Name;    
                }
                return _tableName;
            }
        }
		/// <summary>
		/// Must precede any use of Columns, whose static fields pass _tableDef to
		/// DatabaseColumn.Create; moving it below them would hand them null.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Every one of the thirteen columns is mapped; adding a column needs an entry here, in
			// Columns.All and in initTableDef.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
			    objectMapper.MapColumn(ref _vnainstancenum, vnainstance.Columns.VNAINSTANCENUM);
			    objectMapper.MapColumn(ref _vnaseriesnum, vnainstance.Columns.VNASERIESNUM);
			    objectMapper.MapColumn(ref _sopinstanceuid, vnainstance.Columns.SOPINSTANCEUID);
			    objectMapper.MapColumn(ref _vnasopclassnum, vnainstance.Columns.VNASOPCLASSNUM);
			    objectMapper.MapColumn(ref _vnaxfersyntaxnum, vnainstance.Columns.VNAXFERSYNTAXNUM);
			    objectMapper.MapColumn(ref _dicominstancenum, vnainstance.Columns.DICOMINSTANCENUM);
			    objectMapper.MapColumn(ref _itemnum, vnainstance.Columns.ITEMNUM);
			    objectMapper.MapColumn(ref _itempagenum, vnainstance.Columns.ITEMPAGENUM);
			    objectMapper.MapColumn(ref _hashvalue, vnainstance.Columns.HASHVALUE);
			    objectMapper.MapColumn(ref _vnarevnum, vnainstance.Columns.VNAREVNUM);
			    objectMapper.MapColumn(ref _vnarevstatus, vnainstance.Columns.VNAREVSTATUS);
			    objectMapper.MapColumn(ref _vnarevreason, vnainstance.Columns.VNAREVREASON);
			    objectMapper.MapColumn(ref _createdate, vnainstance.Columns.CREATEDATE);
			});   
	    }

        /// <summary>
        /// This object has a multi-column primary key, so no key is generated.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// True if this object needs to have its key generated using a non-standard
        /// mechanism, like an app tree branch.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

	    internal static TableDefinition initTableDef()
	    {
		    // The instance number and the revision number together form the primary key, so one
		    // instance may have several rows, one per revision; SetMaxnumKey therefore generates
		    // nothing and callers must set both.
		    var vnainstancenum = new ColumnDefinition("vnainstancenum", DataType.Integer) { Property = "_vnainstancenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
		    var vnaseriesnum = new ColumnDefinition("vnaseriesnum", DataType.Integer) { Property = "_vnaseriesnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    // The UID column holds 64 characters; longer values will not fit.
		    var sopinstanceuid = new ColumnDefinition("sopinstanceuid", DataType.Char, 64) { Property = "_sopinstanceuid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var vnasopclassnum = new ColumnDefinition("vnasopclassnum", DataType.Integer) { Property = "_vnasopclassnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var vnaxfersyntaxnum = new ColumnDefinition("vnaxfersyntaxnum", DataType.Integer) { Property = "_vnaxfersyntaxnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var dicominstancenum = new ColumnDefinition("dicominstancenum", DataType.Integer) { Property = "_dicominstancenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var itemnum = new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var itempagenum = new ColumnDefinition("itempagenum", DataType.Integer) { Property = "_itempagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    // The hash column holds 36 characters.
		    var hashvalue = new ColumnDefinition("hashvalue", DataType.Char, 36) { Property = "_hashvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    // Second part of the composite key; vnainstance3 repeats the same pair as a unique
		    // index.
		    var vnarevnum = new ColumnDefinition("vnarevnum", DataType.Integer) { Property = "_vnarevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
		    var vnarevstatus = new ColumnDefinition("vnarevstatus", DataType.Integer) { Property = "_vnarevstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var vnarevreason = new ColumnDefinition("vnarevreason", DataType.Integer) { Property = "_vnarevreason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var createdate = new ColumnDefinition("createdate", DataType.DateTime) { Property = "_createdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		
		    // vnainstance1 serves lookups of a series at a given revision and is not unique.
		    var indexes = new IndexDefinition[]
		    {
		        new IndexDefinition("vnainstance1", new [] {vnaseriesnum, vnarevnum}, DbSpace.Data),
		        new IndexDefinition("vnainstance2", new [] {sopinstanceuid, hashvalue, vnaseriesnum, vnarevstatus}, DbSpace.Data) { IsUnique = true},
		        new IndexDefinition("vnainstance3", new [] {vnainstancenum, vnarevnum}, DbSpace.Data) { IsUnique = true},
		    };
		    // Column order matches Columns.All and the map action.
		    return new TableDefinition("vnainstance", new ColumnDefinition[] {vnainstancenum, vnaseriesnum, sopinstanceuid, vnasopclassnum, vnaxfersyntaxnum, dicominstancenum, itemnum, itempagenum, hashvalue, vnarevnum, vnarevstatus, vnarevreason, createdate}, indexes, DbSpace.Data, typeof(vnainstance), "dranerel");
	    }
    }
}
