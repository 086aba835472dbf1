using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Represents the table vnaonbaseae in the schema.
    /// </summary>
    [Serializable()]
    public sealed class vnaonbaseae : DataObject
    {
        /// <summary>
        /// Gets the TableDefinition for vnaonbaseae.
        /// </summary>
        /// <returns>The TableDefinition for this instance.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Static and shared by every vnaonbaseae row; its primary key definition drives the
            // key generation below.
            return vnaonbaseae._tableDef;
        }

        /// <summary>
        /// Gets static strongly-typed columns for the vnaonbaseae schema object.
        /// </summary>
        /// <remarks>
        /// <para>The columns are static fields, 
        /// so IntelliSense is supported in assigning DatabaseColumns to query column lists.</para>
        /// <example>This code shows how to use the strongly-typed DatabaseColumns.
        /// <code>
        /// DataTable dt = DBUtilities.QueryTable("DataSource",
        ///		vnaonbaseae.Columns.VNAONBASEAENUM, vnaonbaseae.Columns.VNAAETITLE);
        /// </code>
        /// </example>
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// Static strongly-typed int column in the vnaonbaseae schema object.
            /// </summary>
            public static readonly IntegerColumn VNAONBASEAENUM = DatabaseColumn.Create<IntegerColumn>("vnaonbaseaenum", _tableDef);

            /// <summary>
            /// Static strongly-typed char column in the vnaonbaseae schema object.
            /// </summary>
            public static readonly CharColumn VNAAETITLE = DatabaseColumn.Create<CharColumn>("vnaaetitle", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnaonbaseae schema object.
            /// </summary>
            public static readonly IntegerColumn VNAAEPORT = DatabaseColumn.Create<IntegerColumn>("vnaaeport", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnaonbaseae schema object.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnaonbaseae schema object.
            /// </summary>
            public static readonly IntegerColumn MAXASSOCIATIONS = DatabaseColumn.Create<IntegerColumn>("maxassociations", _tableDef);


            /// <summary>
            /// Represents all columns in the vnaonbaseae table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {VNAONBASEAENUM, VNAAETITLE, VNAAEPORT, FLAGS, MAXASSOCIATIONS});		
        }

        /// <summary>
        /// Strongly-typed column names for vnaonbaseae.
        /// </summary>
        /// <remarks>
        /// Can be used whenever a column name must be defined as a constant, like in a case statement or an attribute.
        /// </remarks>
        /// <example>
        /// <code>
        /// [DataObjectField(true)]
        /// [DataColumn(vnaonbaseae.ColumnNames.VNAONBASEAENUM, Length=4)]
        /// </code>
        /// </example>
        public static class ColumnNames
        {
            /// <summary>
            /// Strongly-typed column name for the vnaonbaseaenum column.
            /// </summary>
            public const string VNAONBASEAENUM = "vnaonbaseaenum";

            /// <summary>
            /// Strongly-typed column name for the vnaaetitle column.
            /// </summary>
            public const string VNAAETITLE = "vnaaetitle";

            /// <summary>
            /// Strongly-typed column name for the vnaaeport column.
            /// </summary>
            public const string VNAAEPORT = "vnaaeport";

            /// <summary>
            /// Strongly-typed column name for the flags column.
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            /// Strongly-typed column name for the maxassociations column.
            /// </summary>
            public const string MAXASSOCIATIONS = "maxassociations";
        }

        /// <summary>
        /// vnaonbaseaenum in table vnaonbaseae
        /// </summary>
        public long vnaonbaseaenum {
            get { return _vnaonbaseaenum; }
            set { setFieldIfDifferent<long>(ref _vnaonbaseaenum, value, "vnaonbaseaenum"); }
        }

        private long _vnaonbaseaenum;

        /// <summary>
        /// vnaaetitle in table vnaonbaseae
        /// </summary>
        public string vnaaetitle {
            get { return _vnaaetitle; }
            set { setFieldIfDifferent<string>(ref _vnaaetitle, value, "vnaaetitle"); }
        }

        /// <summary>
        /// The title starts as the default string, not null.
        /// </summary>
        private string _vnaaetitle = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// vnaaeport in table vnaonbaseae
        /// </summary>
        public long vnaaeport {
            get { return _vnaaeport; }
            set { setFieldIfDifferent<long>(ref _vnaaeport, value, "vnaaeport"); }
        }

        private long _vnaaeport;

        /// <summary>
        /// flags in table vnaonbaseae
        /// </summary>
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        private long _flags;

        /// <summary>
        /// maxassociations in table vnaonbaseae
        /// </summary>
        public long maxassociations {
            get { return _maxassociations; }
            set { setFieldIfDifferent<long>(ref _maxassociations, value, "maxassociations"); }
        }

        private long _maxassociations;

        private static string _tableName;

        ///<summary> 
        /// The name of the table being modeled by this object: vnaonbaseae
        ///</summary> 
        public static string TableName { 
            get {
                if (_tableName == null) {
                    _tableName = (typeof(vnaonbaseae)).Name;    
                }
                return _tableName;
            }
        }
		/// <summary>
		/// Set before the Columns class creates its fields, since those read _tableDef; static
		/// initializers run in text order.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
			    objectMapper.MapColumn(ref _vnaonbaseaenum, vnaonbaseae.Columns.VNAONBASEAENUM);
			    objectMapper.MapColumn(ref _vnaaetitle, vnaonbaseae.Columns.VNAAETITLE);
			    objectMapper.MapColumn(ref _vnaaeport, vnaonbaseae.Columns.VNAAEPORT);
			    objectMapper.MapColumn(ref _flags, vnaonbaseae.Columns.FLAGS);
			    objectMapper.MapColumn(ref _maxassociations, vnaonbaseae.Columns.MAXASSOCIATIONS);
			});   
	    }

        /// <summary>
        /// Generates a legacy key for the single-column primary key
        /// when it has not been set yet.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means the key has not been assigned; a caller that sets the key first keeps it,
            // and calling this again after generation does nothing.
            if (vnaonbaseaenum == 0)
            {
                // The next key comes from the legacy counter for this table, kept per data source,
                // so keys are not shared across data sources.
                vnaonbaseaenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VendorNeutralArchiveOnBaseEntityNum);
            }
        }

        /// <summary>
        /// True if this object needs to have its key generated using a non-standard
        /// mechanism, like an app tree branch.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

	    internal static TableDefinition initTableDef()
	    {
		    // The only primary column and the one SetMaxnumKey fills; MaxNumKey is set here only
		    // for this column, which is the one with generated keys.
		    var vnaonbaseaenum = new ColumnDefinition("vnaonbaseaenum", DataType.Integer) { Property = "_vnaonbaseaenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 975 };
		    // Titles hold at most 75 characters.
		    var vnaaetitle = new ColumnDefinition("vnaaetitle", DataType.Char, 75) { Property = "_vnaaetitle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var vnaaeport = new ColumnDefinition("vnaaeport", DataType.Integer) { Property = "_vnaaeport", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var flags = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var maxassociations = new ColumnDefinition("maxassociations", DataType.Integer) { Property = "_maxassociations", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		
		    // A unique index on the key, so two rows with the same generated number cannot be
		    // saved.
		    var indexes = new IndexDefinition[]
		    {
		        new IndexDefinition("vnaonbaseae1", new [] {vnaonbaseaenum}, DbSpace.Document) { IsUnique = true},
		    };
		    // Unlike the other two tables, this table and its index are placed in the document
		    // space rather than the data space.
		    return new TableDefinition("vnaonbaseae", new ColumnDefinition[] {vnaonbaseaenum, vnaaetitle, vnaaeport, flags, maxassociations}, indexes, DbSpace.Document, typeof(vnaonbaseae), "dranerel");
	    }
    }
}
