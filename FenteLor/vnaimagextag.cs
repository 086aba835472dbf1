using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Represents the table vnaimagextag in the schema.
    /// </summary>
    [Serializable()]
    public sealed class vnaimagextag : DataObject
    {
        /// <summary>
        /// Gets the TableDefinition for vnaimagextag.
        /// </summary>
        /// <returns>The TableDefinition for this instance.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The definition is static and shared by every vnaimagextag instance, so changes to it
            // affect all rows of this type.
            return vnaimagextag._tableDef;
        }

        /// <summary>
        /// Gets static strongly-typed columns for the vnaimagextag schema object.
        /// </summary>
        /// <remarks>
        /// <para>The columns are static fields, 
        /// so IntelliSense is supported in assigning DatabaseColumns to query column lists.</para>
        /// <example>This code shows how to use the strongly-typed DatabaseColumns.
        /// <code>
        /// DataTable dt = DBUtilities.QueryTable("DataSource",
        ///		vnaimagextag.Columns.VNAIMAGENUM, vnaimagextag.Columns.DICOMTAGGROUP);
        /// </code>
        /// </example>
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// Static strongly-typed int column in the vnaimagextag schema object.
            /// </summary>
            public static readonly IntegerColumn VNAIMAGENUM = DatabaseColumn.Create<IntegerColumn>("vnaimagenum", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnaimagextag schema object.
            /// </summary>
            public static readonly IntegerColumn DICOMTAGGROUP = DatabaseColumn.Create<IntegerColumn>("dicomtaggroup", _tableDef);

            /// <summary>
            /// Static strongly-typed int column in the vnaimagextag schema object.
            /// </summary>
            public static readonly IntegerColumn DICOMTAGELEMENT = DatabaseColumn.Create<IntegerColumn>("dicomtagelement", _tableDef);

            /// <summary>
            /// Static strongly-typed char column in the vnaimagextag schema object.
            /// </summary>
            public static readonly CharColumn DICOMTAGVALUE = DatabaseColumn.Create<CharColumn>("dicomtagvalue", _tableDef);


            /// <summary>
            /// Represents all columns in the vnaimagextag table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {VNAIMAGENUM, DICOMTAGGROUP, DICOMTAGELEMENT, DICOMTAGVALUE});		
        }

        /// <summary>
        /// Strongly-typed column names for vnaimagextag.
        /// </summary>
        /// <remarks>
        /// Can be used whenever a column name must be defined as a constant, like in a case statement or an attribute.
        /// </remarks>
        /// <example>
        /// <code>
        /// [DataObjectField(true)]
        /// [DataColumn(vnaimagextag.ColumnNames.VNAIMAGENUM, Length=4)]
        /// </code>
        /// </example>
        public static class ColumnNames
        {
            /// <summary>
            /// Strongly-typed column name for the vnaimagenum column.
            /// </summary>
            public const string VNAIMAGENUM = "vnaimagenum";

            /// <summary>
            /// Strongly-typed column name for the dicomtaggroup column.
            /// </summary>
            public const string DICOMTAGGROUP = "dicomtaggroup";

            /// <summary>
            /// Strongly-typed column name for the dicomtagelement column.
            /// </summary>
            public const string DICOMTAGELEMENT = "dicomtagelement";

            /// <summary>
            /// Strongly-typed column name for the dicomtagvalue column.
            /// </summary>
            public const string DICOMTAGVALUE = "dicomtagvalue";
        }

        /// <summary>
        /// vnaimagenum in table vnaimagextag
        /// </summary>
        public long vnaimagenum {
            get { return _vnaimagenum; }
            // The value and column name are passed to setFieldIfDifferent, so assigning the value
            // the field already holds is handled there rather than written straight to the field.
            set { setFieldIfDifferent<long>(ref _vnaimagenum, value, "vnaimagenum"); }
        }

        private long _vnaimagenum;

        /// <summary>
        /// dicomtaggroup in table vnaimagextag
        /// </summary>
        public long dicomtaggroup {
            get { return _dicomtaggroup; }
            set { setFieldIfDifferent<long>(ref _dicomtaggroup, value, "dicomtaggroup"); }
        }

        private long _dicomtaggroup;

        /// <summary>
        /// dicomtagelement in table vnaimagextag
        /// </summary>
        public long dicomtagelement {
            get { return _dicomtagelement; }
            set { setFieldIfDifferent<long>(ref _dicomtagelement, value, "dicomtagelement"); }
        }

        private long _dicomtagelement;

        /// <summary>
        /// dicomtagvalue in table vnaimagextag
        /// </summary>
        public string dicomtagvalue {
            get { return _dicomtagvalue; }
            set { setFieldIfDifferent<string>(ref _dicomtagvalue, value, "dicomtagvalue"); }
        }

        /// <summary>
        /// New rows start from the shared default string rather than null, so an unset tag value is
        /// the library default.
        /// </summary>
        private string _dicomtagvalue = Common.Default.ONBASE_DEFAULT_STRING;

        private static string _tableName;

        ///<summary> 
        /// The name of the table being modeled by this object: vnaimagextag
        ///</summary> 
        public static string TableName { 
            get {
                // The name is built lazily from the class name, so renaming the class renames the
                // table this property reports; the check against null is not locked, so two
                // threads may both compute it, with the same result.
                if (_tableName == null) {
                    _tableName = (typeof(vnaimagextag)).Name;    
                }
                return _tableName;
            }
        }
		/// <summary>
		/// Static field initializers run in text order, and the Columns class reads _tableDef when
		/// it is first touched, so this must be set before any column is created; it is kept out of
		/// serialization and rebuilt on load of the type.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// The mapper receives each backing field by reference, so reads and writes go straight to
		/// the fields without the change tracking of the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
			    // Each field is paired with the column of the same name; a field left out here is
			    // never loaded or saved.
			    objectMapper.MapColumn(ref _vnaimagenum, vnaimagextag.Columns.VNAIMAGENUM);
			    objectMapper.MapColumn(ref _dicomtaggroup, vnaimagextag.Columns.DICOMTAGGROUP);
			    objectMapper.MapColumn(ref _dicomtagelement, vnaimagextag.Columns.DICOMTAGELEMENT);
			    objectMapper.MapColumn(ref _dicomtagvalue, vnaimagextag.Columns.DICOMTAGVALUE);
			});   
	    }

        /// <summary>
        /// This object has no single-column primary key, so no key is generated.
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
		    // No column is primary here, which is why SetMaxnumKey does nothing and rows are found
		    // only through the two indexes below.
		    var vnaimagenum = new ColumnDefinition("vnaimagenum", DataType.Integer) { Property = "_vnaimagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var dicomtaggroup = new ColumnDefinition("dicomtaggroup", DataType.Integer) { Property = "_dicomtaggroup", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var dicomtagelement = new ColumnDefinition("dicomtagelement", DataType.Integer) { Property = "_dicomtagelement", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    // Tag values hold at most 250 characters; longer strings must be cut before saving or
		    // the database rejects them.
		    var dicomtagvalue = new ColumnDefinition("dicomtagvalue", DataType.Char, 250) { Property = "_dicomtagvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		
		    // Neither index is unique, so one image may carry the same group and element more than
		    // once.
		    var indexes = new IndexDefinition[]
		    {
		        new IndexDefinition("vnaimagextag1", new [] {dicomtaggroup, dicomtagelement}, DbSpace.Data),
		        new IndexDefinition("vnaimagextag2", new [] {vnaimagenum}, DbSpace.Data),
		    };
		    // The column order here matches Columns.All and the mapping order; the final argument
		    // gives the owner of the table.
		    return new TableDefinition("vnaimagextag", new ColumnDefinition[] {vnaimagenum, dicomtaggroup, dicomtagelement, dicomtagvalue}, indexes, DbSpace.Data, typeof(vnaimagextag), "dranerel");
	    }
    }
}
