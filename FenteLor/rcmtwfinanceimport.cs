using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// A data object class used to represent rows in the rcmtwfinanceimport table.
    /// </summary>
    /// <remarks>
    /// This class has been automatically generated. Any changes made in this file
    /// will be overwritten so do not modify this file in any way!
    /// </remarks>
    [Serializable]
    public sealed class rcmtwfinanceimport : DataObject
    {
        /// <summary>
        /// The primary key stays 0 until SetMaxnumKey assigns one, and 0 marks a row with no key
        /// yet.
        /// </summary>
        private long _rcmtwfinimportnum;
        private long _rcminsuranceconum;
        /// <summary>
        /// The DateTime field starts at the shared default because the column disallows nulls; the
        /// column docs list 1/1/1753 as the database default.
        /// </summary>
        private DateTime _minbatchdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// The column is Char(5), so a longer prefix will not fit.
        /// </summary>
        private string _arbatchprefix = Common.Default.ONBASE_DEFAULT_STRING;
        private long _rcmfinancetypenum;
        private string _twfinancecomment = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The declared values are 0 and 1, and new objects start at 0.
        /// </summary>
        private long _active;
        private long _rcmimporttype;
        /// <summary>
        /// This field is stored as a single Integer column; this class assigns no meaning to
        /// individual bits.
        /// </summary>
        private long _flags;
        /// <summary>
        /// Lazily holds the CLR type name, which matches the table name given to TableDefinition.
        /// </summary>
        private static string _tableName;
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.rcmtwfinanceimport"/> class.
        /// </summary>
        public rcmtwfinanceimport()
        { }

        #endregion
        #region Table Definition

        /// <summary>
        /// Overridden method that returns the table definition for this data object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // All instances share one definition, which is built when the type is initialized.
            return _tableDef;
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets or sets the value of the <c>rcmtwfinimportnum</c> column.
        ///<para>
        /// Unique key value for this object.
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long rcmtwfinimportnum
        {
          get { return _rcmtwfinimportnum; }
          // The column name passed here must match the database column exactly.
          set { setFieldIfDifferent(ref _rcmtwfinimportnum, value, "rcmtwfinimportnum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>rcminsuranceconum</c> column.
        ///<para>
        /// The unique key of the import configuration used for this data
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long rcminsuranceconum
        {
          get { return _rcminsuranceconum; }
          // This class keeps only the key and does not check that it points to an existing
          // configuration row.
          set { setFieldIfDifferent(ref _rcminsuranceconum, value, "rcminsuranceconum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>minbatchdate</c> column.
        ///<para>
        /// A string representing the date for this batch of data
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>'1/1/1753'</c>, and this column is mapped by default.
        /// </remarks>
        public System.DateTime minbatchdate
        {
          get { return _minbatchdate; }
          // DateTime values map to a DateTime column, and the column docs list the storage size as
          // 8.
          set { setFieldIfDifferent(ref _minbatchdate, value, "minbatchdate"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>arbatchprefix</c> column.
        ///<para>
        /// The prefix used with the minbatchdate
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>'InitialValue'</c>, and this column is mapped by default.
        /// </remarks>
        public string arbatchprefix
        {
          get { return _arbatchprefix; }
          // The column is Char(5), much narrower than the comment columns.
          set { setFieldIfDifferent(ref _arbatchprefix, value, "arbatchprefix"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>rcmfinancetypenum</c> column.
        ///<para>
        /// The unique key of the treasury workstation type used for this data
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long rcmfinancetypenum
        {
          get { return _rcmfinancetypenum; }
          set { setFieldIfDifferent(ref _rcmfinancetypenum, value, "rcmfinancetypenum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>twfinancecomment</c> column.
        ///<para>
        /// The comment rcorded for this batch of data
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>'InitialValue'</c>, and this column is mapped by default.
        /// </remarks>
        public string twfinancecomment
        {
          get { return _twfinancecomment; }
          // The column is Char(255).
          set { setFieldIfDifferent(ref _twfinancecomment, value, "twfinancecomment"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>active</c> column.
        ///<para>
        /// Flag indicating if the data is active. 0- not active 1-active
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long active
        {
          get { return _active; }
          // The property accepts any long; only 0 and 1 are documented.
          set { setFieldIfDifferent(ref _active, value, "active"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>rcmimporttype</c> column.
        ///<para>
        /// The unique key of the import type used for this data
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long rcmimporttype
        {
          get { return _rcmimporttype; }
          // Although the name has no "num" suffix, this column holds a key like the other key
          // columns.
          set { setFieldIfDifferent(ref _rcmimporttype, value, "rcmimporttype"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>flags</c> column.
        ///<para>
        /// Flags used by the recon workbench for the import file
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long flags
        {
          get { return _flags; }
          // The setter replaces the whole value, so callers that change one flag must read,
          // combine and write it back themselves.
          set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// Gets the name of the associated data table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // This check has no lock; a race can only assign the same string twice.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmtwfinanceimport).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region InitializeColumns

        /// <summary>
        /// Overridden method called by the framework to initialize column property mapping.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Only fields registered here are mapped; adding a column means adding it here, in
            // initTableDef, Columns and Columns.All.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._rcmtwfinimportnum, Columns.RCMTWFINIMPORTNUM);
                objectMapper.MapColumn(ref this._rcminsuranceconum, Columns.RCMINSURANCECONUM);
                // The date field is mapped by ref like the others, so row values bypass the
                // property setter.
                objectMapper.MapColumn(ref this._minbatchdate, Columns.MINBATCHDATE);
                objectMapper.MapColumn(ref this._arbatchprefix, Columns.ARBATCHPREFIX);
                objectMapper.MapColumn(ref this._rcmfinancetypenum, Columns.RCMFINANCETYPENUM);
                objectMapper.MapColumn(ref this._twfinancecomment, Columns.TWFINANCECOMMENT);
                objectMapper.MapColumn(ref this._active, Columns.ACTIVE);
                objectMapper.MapColumn(ref this._rcmimporttype, Columns.RCMIMPORTTYPE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }
        #endregion
        #region SetMaxnumKey
        /// <summary>
        /// Overridden method called by the framework when the object is configured to generate key values.
        /// </summary>
        /// <param name="dataSourceName">The data source to generate the key for.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // An existing non-zero key is kept, so saving an already keyed object does not
            // generate another key.
            if (this.rcmtwfinimportnum == 0L)
            {
                // Set key from RCMTWFINANCEIMPORT_NUM 
                // Legacy key for table rcmtwfinanceimport.
                // Setting the key through the property records it like any other change.
                this.rcmtwfinimportnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationFinanceImportNum);
            }
        }

        /// <summary>
        /// Indicates whether or not the object has specified that it generates key values in a non-standard way.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // false keeps the standard generation path, which calls SetMaxnumKey.
            get { return false; }
        }

        #endregion

        #region initTableDef

        /// <summary>
        /// The array positions here are the ones the index definitions point to, so reordering the
        /// columns changes which column is indexed.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // column definitions
            ColumnDefinition[] cDefs = new ColumnDefinition[9];
            cDefs[0] = new ColumnDefinition("rcmtwfinimportnum", DataType.Integer);
            cDefs[0].Property = "_rcmtwfinimportnum";
            // This is the only primary column, and the unique index below covers it.
            cDefs[0].IsPrimary = true;
            cDefs[0].IsIdentity = false;
            // Only the key column has a non-zero MaxNumKey.
            cDefs[0].MaxNumKey = 1197;
            cDefs[1] = new ColumnDefinition("rcminsuranceconum", DataType.Integer);
            cDefs[1].Property = "_rcminsuranceconum";
            cDefs[1].IsPrimary = false;
            cDefs[1].IsIdentity = false;
            cDefs[1].MaxNumKey = 0;
            cDefs[2] = new ColumnDefinition("minbatchdate", DataType.DateTime);
            cDefs[2].Property = "_minbatchdate";
            cDefs[2].IsPrimary = false;
            cDefs[2].IsIdentity = false;
            cDefs[2].MaxNumKey = 0;
            // The width 5 here must agree with the Size listed in the column docs.
            cDefs[3] = new ColumnDefinition("arbatchprefix", DataType.Char, 5);
            cDefs[3].Property = "_arbatchprefix";
            cDefs[3].IsPrimary = false;
            cDefs[3].IsIdentity = false;
            cDefs[3].MaxNumKey = 0;
            cDefs[4] = new ColumnDefinition("rcmfinancetypenum", DataType.Integer);
            cDefs[4].Property = "_rcmfinancetypenum";
            cDefs[4].IsPrimary = false;
            cDefs[4].IsIdentity = false;
            cDefs[4].MaxNumKey = 0;
            cDefs[5] = new ColumnDefinition("twfinancecomment", DataType.Char, 255);
            cDefs[5].Property = "_twfinancecomment";
            cDefs[5].IsPrimary = false;
            cDefs[5].IsIdentity = false;
            cDefs[5].MaxNumKey = 0;
            cDefs[6] = new ColumnDefinition("active", DataType.Integer);
            cDefs[6].Property = "_active";
            cDefs[6].IsPrimary = false;
            cDefs[6].IsIdentity = false;
            cDefs[6].MaxNumKey = 0;
            cDefs[7] = new ColumnDefinition("rcmimporttype", DataType.Integer);
            cDefs[7].Property = "_rcmimporttype";
            cDefs[7].IsPrimary = false;
            cDefs[7].IsIdentity = false;
            cDefs[7].MaxNumKey = 0;
            // The flags column is an ordinary Integer with no extra attributes.
            cDefs[8] = new ColumnDefinition("flags", DataType.Integer);
            cDefs[8].Property = "_flags";
            cDefs[8].IsPrimary = false;
            cDefs[8].IsIdentity = false;
            cDefs[8].MaxNumKey = 0;

            // index definitions
            IndexDefinition[] iDefs = new IndexDefinition[1];
            // Only the key is indexed in this table, so lookups by any other column have no index
            // defined here.
            iDefs[0] = new IndexDefinition("rcmtwfinanceimport1", new ColumnDefinition[]{ cDefs[0] }, DbSpace.PTBL1);
            // The unique index rejects duplicate import keys at the database level.
            iDefs[0].IsUnique = true;

            // The name passed here must stay equal to TableName, which is taken from the class
            // name.
            return new TableDefinition("rcmtwfinanceimport", cDefs, iDefs, DbSpace.PTBL1, typeof(rcmtwfinanceimport), "dranerel");
        }

        #endregion

        /// <summary>
        /// The definition is built once at type initialization and shared by every instance, and
        /// the nested Columns class reads it after this line has run.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// DataObject columns class. Use instances of this class to refer to column names.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> RCMTWFinImportNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// Unique key value for this object.
            ///</para>
            /// </summary>
            public static readonly IntegerColumn RCMTWFINIMPORTNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwfinimportnum", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmInsuranceConum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The unique key of the import configuration used for this data
            ///</para>
            /// </summary>
            public static readonly IntegerColumn RCMINSURANCECONUM = DatabaseColumn.Create<IntegerColumn>("rcminsuranceconum", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> minbatchdate</description></item>
            /// <item><description><i>DataType:</i> DateTime</description></item>
            /// <item><description><i>Size:</i> 8</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>1/1/1753</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// A string representing the date for this batch of data
            ///</para>
            /// </summary>
            public static readonly DateTimeColumn MINBATCHDATE = DatabaseColumn.Create<DateTimeColumn>("minbatchdate", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> arbatchprefix</description></item>
            /// <item><description><i>DataType:</i> Char</description></item>
            /// <item><description><i>Size:</i> 5</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>InitialValue</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The prefix used with the minbatchdate
            ///</para>
            /// </summary>
            public static readonly CharColumn ARBATCHPREFIX = DatabaseColumn.Create<CharColumn>("arbatchprefix", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmFinanceTypeNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The unique key of the treasury workstation type used for this data
            ///</para>
            /// </summary>
            public static readonly IntegerColumn RCMFINANCETYPENUM = DatabaseColumn.Create<IntegerColumn>("rcmfinancetypenum", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> twfinancecomment</description></item>
            /// <item><description><i>DataType:</i> Char</description></item>
            /// <item><description><i>Size:</i> 255</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>InitialValue</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The comment rcorded for this batch of data
            ///</para>
            /// </summary>
            public static readonly CharColumn TWFINANCECOMMENT = DatabaseColumn.Create<CharColumn>("twfinancecomment", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> active</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// Flag indicating if the data is active. 0- not active 1-active
            ///</para>
            /// </summary>
            public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmImportType</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The unique key of the import type used for this data
            ///</para>
            /// </summary>
            public static readonly IntegerColumn RCMIMPORTTYPE = DatabaseColumn.Create<IntegerColumn>("rcmimporttype", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> flags</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// Flags used by the recon workbench for the import file
            ///</para>
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Object representing all of the columns in this data table.
            /// </summary>
            /// <remarks>
            /// This is generally used when an operation should apply to all columns within
            /// the table, such as Select and Insert queries.
            /// </remarks>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                RCMTWFINIMPORTNUM,
                RCMINSURANCECONUM,
                MINBATCHDATE,
                ARBATCHPREFIX,
                RCMFINANCETYPENUM,
                TWFINANCECOMMENT,
                ACTIVE,
                RCMIMPORTTYPE,
                FLAGS
            });
        }

        /// <summary>
        /// Database column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// RCMTWFINIMPORTNUM Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> RCMTWFinImportNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// Unique key value for this object.
            /// </para>
            /// </summary>
            public const string RCMTWFINIMPORTNUM = "rcmtwfinimportnum";

            /// <summary>
            /// RCMINSURANCECONUM Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmInsuranceConum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The unique key of the import configuration used for this data
            /// </para>
            /// </summary>
            public const string RCMINSURANCECONUM = "rcminsuranceconum";

            /// <summary>
            /// MINBATCHDATE Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> minbatchdate</description></item>
            /// <item><description><i>DataType:</i> DateTime</description></item>
            /// <item><description><i>Size:</i> 8</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>1/1/1753</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// A string representing the date for this batch of data
            /// </para>
            /// </summary>
            public const string MINBATCHDATE = "minbatchdate";

            /// <summary>
            /// ARBATCHPREFIX Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> arbatchprefix</description></item>
            /// <item><description><i>DataType:</i> Char</description></item>
            /// <item><description><i>Size:</i> 5</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>InitialValue</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The prefix used with the minbatchdate
            /// </para>
            /// </summary>
            public const string ARBATCHPREFIX = "arbatchprefix";

            /// <summary>
            /// RCMFINANCETYPENUM Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmFinanceTypeNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The unique key of the treasury workstation type used for this data
            /// </para>
            /// </summary>
            public const string RCMFINANCETYPENUM = "rcmfinancetypenum";

            /// <summary>
            /// TWFINANCECOMMENT Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> twfinancecomment</description></item>
            /// <item><description><i>DataType:</i> Char</description></item>
            /// <item><description><i>Size:</i> 255</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>InitialValue</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The comment rcorded for this batch of data
            /// </para>
            /// </summary>
            public const string TWFINANCECOMMENT = "twfinancecomment";

            /// <summary>
            /// ACTIVE Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> active</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// Flag indicating if the data is active. 0- not active 1-active
            /// </para>
            /// </summary>
            public const string ACTIVE = "active";

            /// <summary>
            /// RCMIMPORTTYPE Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmImportType</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The unique key of the import type used for this data
            /// </para>
            /// </summary>
            public const string RCMIMPORTTYPE = "rcmimporttype";

            /// <summary>
            /// FLAGS Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> flags</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// Flags used by the recon workbench for the import file
            /// </para>
            /// </summary>
            public const string FLAGS = "flags";
        }
    }
}
