using System;
using Meldanix.Data;
using Meldanix.Core.Data;
using Meldanix.Types;

namespace FenteLor
{
    /// <summary>
    /// Each record type is tied to one fixed table in the "dranerel" schema, and the table layout comes
    /// from initTableDef below, which is built once per type. The string and date fields start at
    /// the library's default values rather than null, so a new record carries those defaults into
    /// any column the caller never sets.
    /// </summary>
    [Serializable()]
    /// <summary>
    /// Strongly-typed class for the Staging (dranerel) vnastudypatient table.
    /// </summary>
    public sealed class vnastudypatient: DataObject
    {

        // Property variables
        private long _vnastudynum;
        /// <summary>
        /// Each string field here maps to a fixed-width character column whose length is set in
        /// initTableDef. That is 64 characters for the identifier and name parts, and 30 for the
        /// prefix and suffix. Values are not trimmed or checked in this class before they are
        /// stored.
        /// </summary>
        private string _vnapatientid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _issuerid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _vnafirstname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _vnalastname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _vnamiddlename = Common.Default.ONBASE_DEFAULT_STRING;
        private string _vnaptnameprefix = Common.Default.ONBASE_DEFAULT_STRING;
        private string _vnaptnamesuffix = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Sex is stored as a 64-bit integer code, not text. This class puts no limit on which
        /// codes are allowed.
        /// </summary>
        private long _ptsex;
        /// <summary>
        /// Like createdate, the date of birth starts at the library default date and not at
        /// DateTime.MinValue. Code that tests for "no date" has to compare against that default.
        /// </summary>
        private DateTime _ptdob = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _assigningauthoritynum;
        /// <summary>
        /// vnarevnum is the second half of the composite primary key, together with vnastudynum.
        /// One study number can therefore hold several patient rows, one for each revision number.
        /// </summary>
        private long _vnarevnum;
        private long _vnarevstatus;
        private long _vnarevreason;
        private DateTime _createdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// The definition is static and marked NonSerialized, so it is not part of a serialized
        /// record. It is rebuilt by the type initializer in whatever process loads the class. The
        /// nested Columns class reads this field, which forces this initializer to finish before
        /// any column object is created.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the definition of the underlying table.
        /// </summary>
        /// <returns>Table definition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the value of the vnastudynum column for the underlying record.
        /// </summary>
        /// <value>
        /// vnastudynum (int64)
        /// </value>
        public long vnastudynum
        {
            get { return this._vnastudynum; }
            // All property setters go through setFieldIfDifferent with the column name. Writing
            // straight to the backing field skips that path, so the base class is not told about
            // the change.
            set { this.setFieldIfDifferent(ref this._vnastudynum, value, "vnastudynum"); }
        }

        /// <summary>
        /// Gets or sets the value of the vnapatientid column for the underlying record.
        /// </summary>
        /// <value>
        /// vnapatientid (string)
        /// </value>
        public string vnapatientid
        {
            get { return this._vnapatientid; }
            set { this.setFieldIfDifferent(ref this._vnapatientid, value, "vnapatientid"); }
        }

        /// <summary>
        /// Gets or sets the value of the issuerid column for the underlying record.
        /// </summary>
        /// <value>
        /// issuerid (string)
        /// </value>
        public string issuerid
        {
            get { return this._issuerid; }
            set { this.setFieldIfDifferent(ref this._issuerid, value, "issuerid"); }
        }

        /// <summary>
        /// Gets or sets the value of the vnafirstname column for the underlying record.
        /// </summary>
        /// <value>
        /// vnafirstname (string)
        /// </value>
        public string vnafirstname
        {
            get { return this._vnafirstname; }
            set { this.setFieldIfDifferent(ref this._vnafirstname, value, "vnafirstname"); }
        }

        /// <summary>
        /// Gets or sets the value of the vnalastname column for the underlying record.
        /// </summary>
        /// <value>
        /// vnalastname (string)
        /// </value>
        public string vnalastname
        {
            get { return this._vnalastname; }
            set { this.setFieldIfDifferent(ref this._vnalastname, value, "vnalastname"); }
        }

        /// <summary>
        /// Gets or sets the value of the vnamiddlename column for the underlying record.
        /// </summary>
        /// <value>
        /// vnamiddlename (string)
        /// </value>
        public string vnamiddlename
        {
            get { return this._vnamiddlename; }
            set { this.setFieldIfDifferent(ref this._vnamiddlename, value, "vnamiddlename"); }
        }

        /// <summary>
        /// Gets or sets the value of the vnaptnameprefix column for the underlying record.
        /// </summary>
        /// <value>
        /// vnaptnameprefix (string)
        /// </value>
        public string vnaptnameprefix
        {
            get { return this._vnaptnameprefix; }
            set { this.setFieldIfDifferent(ref this._vnaptnameprefix, value, "vnaptnameprefix"); }
        }

        /// <summary>
        /// Gets or sets the value of the vnaptnamesuffix column for the underlying record.
        /// </summary>
        /// <value>
        /// vnaptnamesuffix (string)
        /// </value>
        public string vnaptnamesuffix
        {
            get { return this._vnaptnamesuffix; }
            set { this.setFieldIfDifferent(ref this._vnaptnamesuffix, value, "vnaptnamesuffix"); }
        }

        /// <summary>
        /// Gets or sets the value of the ptsex column for the underlying record.
        /// </summary>
        /// <value>
        /// ptsex (int64)
        /// </value>
        public long ptsex
        {
            get { return this._ptsex; }
            set { this.setFieldIfDifferent(ref this._ptsex, value, "ptsex"); }
        }

        /// <summary>
        /// Gets or sets the value of the ptdob column for the underlying record.
        /// </summary>
        /// <value>
        /// ptdob (datetime)
        /// </value>
        public DateTime ptdob
        {
            get { return this._ptdob; }
            set { this.setFieldIfDifferent(ref this._ptdob, value, "ptdob"); }
        }

        /// <summary>
        /// Gets or sets the value of the assigningauthoritynum column for the underlying record.
        /// </summary>
        /// <value>
        /// assigningauthoritynum (int64)
        /// </value>
        public long assigningauthoritynum
        {
            get { return this._assigningauthoritynum; }
            set { this.setFieldIfDifferent(ref this._assigningauthoritynum, value, "assigningauthoritynum"); }
        }

        /// <summary>
        /// Gets or sets the value of the vnarevnum column for the underlying record.
        /// </summary>
        /// <value>
        /// vnarevnum (int64)
        /// </value>
        public long vnarevnum
        {
            get { return this._vnarevnum; }
            set { this.setFieldIfDifferent(ref this._vnarevnum, value, "vnarevnum"); }
        }

        /// <summary>
        /// Gets or sets the value of the vnarevstatus column for the underlying record.
        /// </summary>
        /// <value>
        /// vnarevstatus (int64)
        /// </value>
        public long vnarevstatus
        {
            get { return this._vnarevstatus; }
            set { this.setFieldIfDifferent(ref this._vnarevstatus, value, "vnarevstatus"); }
        }

        /// <summary>
        /// Gets or sets the value of the vnarevreason column for the underlying record.
        /// </summary>
        /// <value>
        /// vnarevreason (int64)
        /// </value>
        public long vnarevreason
        {
            get { return this._vnarevreason; }
            set { this.setFieldIfDifferent(ref this._vnarevreason, value, "vnarevreason"); }
        }

        /// <summary>
        /// Gets or sets the value of the createdate column for the underlying record.
        /// </summary>
        /// <value>
        /// createdate (datetime)
        /// </value>
        public DateTime createdate
        {
            get { return this._createdate; }
            set { this.setFieldIfDifferent(ref this._createdate, value, "createdate"); }
        }

        private static string _tableName;
        /// <summary>
        /// Returns the name of the underlying table in the database. All column names are in lower case.
        /// </summary>
        /// <value>
        /// The table name.
        /// </value>
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // The name comes from the CLR type name, not from the string passed to
                    // TableDefinition. Renaming the class changes this value, while the definition
                    // keeps "vnastudypatient". If two threads race here, both store the same
                    // string, so the outcome does not depend on the race.
                    _tableName = typeof(vnastudypatient).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the supported columns for this class and their associated database columns.
        /// </summary>
        /// <param name="builder">Database column builder passed to add column objects to.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper gets references to the backing fields, not to the properties. Values
            // loaded from the database therefore bypass setFieldIfDifferent. Every field needs
            // exactly one MapColumn entry here, or it is left out of loads and saves.
            builder.SetMapAction(objectMapper =>
                                     {
                                        objectMapper.MapColumn(ref this._vnastudynum, vnastudypatient.Columns.VNASTUDYNUM);
                                        objectMapper.MapColumn(ref this._vnapatientid, vnastudypatient.Columns.VNAPATIENTID);
                                        objectMapper.MapColumn(ref this._issuerid, vnastudypatient.Columns.ISSUERID);
                                        objectMapper.MapColumn(ref this._vnafirstname, vnastudypatient.Columns.VNAFIRSTNAME);
                                        objectMapper.MapColumn(ref this._vnalastname, vnastudypatient.Columns.VNALASTNAME);
                                        objectMapper.MapColumn(ref this._vnamiddlename, vnastudypatient.Columns.VNAMIDDLENAME);
                                        objectMapper.MapColumn(ref this._vnaptnameprefix, vnastudypatient.Columns.VNAPTNAMEPREFIX);
                                        objectMapper.MapColumn(ref this._vnaptnamesuffix, vnastudypatient.Columns.VNAPTNAMESUFFIX);
                                        objectMapper.MapColumn(ref this._ptsex, vnastudypatient.Columns.PTSEX);
                                        objectMapper.MapColumn(ref this._ptdob, vnastudypatient.Columns.PTDOB);
                                        objectMapper.MapColumn(ref this._assigningauthoritynum, vnastudypatient.Columns.ASSIGNINGAUTHORITYNUM);
                                        objectMapper.MapColumn(ref this._vnarevnum, vnastudypatient.Columns.VNAREVNUM);
                                        objectMapper.MapColumn(ref this._vnarevstatus, vnastudypatient.Columns.VNAREVSTATUS);
                                        objectMapper.MapColumn(ref this._vnarevreason, vnastudypatient.Columns.VNAREVREASON);
                                        // Any new column has to be added in four matching places:
                                        // the field and property, this map, initTableDef, and the
                                        // Columns and ColumnNames classes.
                                        objectMapper.MapColumn(ref this._createdate, vnastudypatient.Columns.CREATEDATE);
                                     });
        }
        /// <summary>
        /// Has no effect. This is provided for backwards compatible legacy 3-tier support. 
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// With the removal of 3-tier support in OnBase v12, this property will always return false. 
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Builds the column list, the keys and the indexes in one pass. The ColumnDefinition
        /// objects are shared by reference with the indexes, so an index lists the same column
        /// objects as the table. For every column, the Property value has to equal the backing
        /// field name exactly.
        /// </summary>
        internal static TableDefinition initTableDef()
        { 
            // This is the first half of the composite primary key. IsIdentity is false and
            // MaxNumKey is 0, so this class never generates the value: the caller must set it
            // before the record is saved.
            ColumnDefinition col0 = new ColumnDefinition("vnastudynum", DataType.Integer)
            {
                Property = "_vnastudynum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col1 = new ColumnDefinition("vnapatientid", DataType.Char, 64)
            {
                Property = "_vnapatientid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col2 = new ColumnDefinition("issuerid", DataType.Char, 64)
            {
                Property = "_issuerid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col3 = new ColumnDefinition("vnafirstname", DataType.Char, 64)
            {
                Property = "_vnafirstname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col4 = new ColumnDefinition("vnalastname", DataType.Char, 64)
            {
                Property = "_vnalastname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col5 = new ColumnDefinition("vnamiddlename", DataType.Char, 64)
            {
                Property = "_vnamiddlename",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col6 = new ColumnDefinition("vnaptnameprefix", DataType.Char, 30)
            {
                Property = "_vnaptnameprefix",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col7 = new ColumnDefinition("vnaptnamesuffix", DataType.Char, 30)
            {
                Property = "_vnaptnamesuffix",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // Integer columns in this table are declared without a length, and their properties
            // are long. Values are carried as 64-bit on the .NET side.
            ColumnDefinition col8 = new ColumnDefinition("ptsex", DataType.Integer)
            {
                Property = "_ptsex",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col9 = new ColumnDefinition("ptdob", DataType.DateTime)
            {
                Property = "_ptdob",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col10 = new ColumnDefinition("assigningauthoritynum", DataType.Integer)
            {
                Property = "_assigningauthoritynum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // Marking this column as primary makes the key (vnastudynum, vnarevnum). Inserting the
            // same pair twice breaks that key. Saving one revision does not touch rows that have
            // other revision numbers.
            ColumnDefinition col11 = new ColumnDefinition("vnarevnum", DataType.Integer)
            {
                Property = "_vnarevnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col12 = new ColumnDefinition("vnarevstatus", DataType.Integer)
            {
                Property = "_vnarevstatus",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col13 = new ColumnDefinition("vnarevreason", DataType.Integer)
            {
                Property = "_vnarevreason",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col14 = new ColumnDefinition("createdate", DataType.DateTime)
            {
                Property = "_createdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // index0 covers patient id together with assigning authority. A patient id is looked
            // up together with its assigning authority; patient id alone is not unique in this
            // table.
            IndexDefinition index0 = new IndexDefinition("vnastudypatient2", new ColumnDefinition[] { col1, col10 }, DbSpace.Table);
            // Last name comes first in this index, then first name. Queries that filter only on
            // first name cannot use its leading column.
            IndexDefinition index1 = new IndexDefinition("vnastudypatient4", new ColumnDefinition[] { col4, col3 }, DbSpace.Table);
            // This index repeats the primary key columns in the same order.
            IndexDefinition index2 = new IndexDefinition("vnastudypatient5", new ColumnDefinition[] { col0, col11 }, DbSpace.Table);
            // The column array order sets the column order the definition reports. The type and
            // the "dranerel" schema name tie this definition to this class.
            return new TableDefinition("vnastudypatient", new ColumnDefinition[] { col0, col1, col2, col3, col4, col5, col6, col7, col8, col9, col10, col11, col12, col13, col14 }, new IndexDefinition[] { index0, index1, index2 }, DbSpace.Table, typeof(vnastudypatient), "dranerel");
        }

        /// <summary>
        /// A public parameterless constructor is kept so the data layer can create empty records
        /// and then fill them through the map action.
        /// </summary>
        public vnastudypatient()
        {
        }
        /// <summary>
        /// Strongly-typed class for columns in the Staging (dranerel) vnastudypatient table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is looked up by name from _tableDef. A name here that does not
            /// match a column defined in initTableDef will not resolve to that column.
            /// </summary>
            public static readonly IntegerColumn VNASTUDYNUM = DatabaseColumn.Create<IntegerColumn>("vnastudynum", _tableDef);
            public static readonly CharColumn VNAPATIENTID = DatabaseColumn.Create<CharColumn>("vnapatientid", _tableDef);
            public static readonly CharColumn ISSUERID = DatabaseColumn.Create<CharColumn>("issuerid", _tableDef);
            public static readonly CharColumn VNAFIRSTNAME = DatabaseColumn.Create<CharColumn>("vnafirstname", _tableDef);
            public static readonly CharColumn VNALASTNAME = DatabaseColumn.Create<CharColumn>("vnalastname", _tableDef);
            public static readonly CharColumn VNAMIDDLENAME = DatabaseColumn.Create<CharColumn>("vnamiddlename", _tableDef);
            public static readonly CharColumn VNAPTNAMEPREFIX = DatabaseColumn.Create<CharColumn>("vnaptnameprefix", _tableDef);
            public static readonly CharColumn VNAPTNAMESUFFIX = DatabaseColumn.Create<CharColumn>("vnaptnamesuffix", _tableDef);
            public static readonly IntegerColumn PTSEX = DatabaseColumn.Create<IntegerColumn>("ptsex", _tableDef);
            public static readonly DateTimeColumn PTDOB = DatabaseColumn.Create<DateTimeColumn>("ptdob", _tableDef);
            public static readonly IntegerColumn ASSIGNINGAUTHORITYNUM = DatabaseColumn.Create<IntegerColumn>("assigningauthoritynum", _tableDef);
            public static readonly IntegerColumn VNAREVNUM = DatabaseColumn.Create<IntegerColumn>("vnarevnum", _tableDef);
            public static readonly IntegerColumn VNAREVSTATUS = DatabaseColumn.Create<IntegerColumn>("vnarevstatus", _tableDef);
            public static readonly IntegerColumn VNAREVREASON = DatabaseColumn.Create<IntegerColumn>("vnarevreason", _tableDef);
            public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
            /// <summary>
            /// Consumers can use this property to issue wildcard queries against all the columns in this table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { VNASTUDYNUM, VNAPATIENTID, ISSUERID, VNAFIRSTNAME, VNALASTNAME, VNAMIDDLENAME, VNAPTNAMEPREFIX, VNAPTNAMESUFFIX, PTSEX, PTDOB, ASSIGNINGAUTHORITYNUM, VNAREVNUM, VNAREVSTATUS, VNAREVREASON, CREATEDATE });
        }
        /// <summary>
        /// String constants for each of the column names in this class.
        /// </summary>
        public static class ColumnNames
        {
            // Public Constants
            public const string VNASTUDYNUM = "vnastudynum";
            /// <summary>
            /// These constants must stay identical to the names used in initTableDef and Columns.
            /// Nothing in this class compares them.
            /// </summary>
            public const string VNAPATIENTID = "vnapatientid";
            public const string ISSUERID = "issuerid";
            public const string VNAFIRSTNAME = "vnafirstname";
            public const string VNALASTNAME = "vnalastname";
            public const string VNAMIDDLENAME = "vnamiddlename";
            public const string VNAPTNAMEPREFIX = "vnaptnameprefix";
            public const string VNAPTNAMESUFFIX = "vnaptnamesuffix";
            public const string PTSEX = "ptsex";
            public const string PTDOB = "ptdob";
            public const string ASSIGNINGAUTHORITYNUM = "assigningauthoritynum";
            public const string VNAREVNUM = "vnarevnum";
            public const string VNAREVSTATUS = "vnarevstatus";
            public const string VNAREVREASON = "vnarevreason";
            public const string CREATEDATE = "createdate";
        }
    }
}
