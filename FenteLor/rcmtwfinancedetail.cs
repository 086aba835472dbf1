using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// A data object class used to represent rows in the rcmtwfinancedetail table.
    /// </summary>
    /// <remarks>
    /// This class has been automatically generated. Any changes made in this file
    /// will be overwritten so do not modify this file in any way!
    /// </remarks>
    [Serializable]
    public sealed class rcmtwfinancedetail : DataObject
    {
        /// <summary>
        /// Each private field is named in initTableDef by its exact text (for example
        /// "_rcmtwfinancdtlnum"), so renaming a field requires changing that string as well.
        /// </summary>
        private long _rcmtwfinancdtlnum;
        private long _rcmtwfinnum;
        /// <summary>
        /// The string fields start at the shared default rather than null because every column here
        /// is declared with AllowNulls false.
        /// </summary>
        private string _rcmchecknumber = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The amount is a decimal so the Currency column round-trips without the rounding error
        /// that binary floating point would add.
        /// </summary>
        private decimal _lineitemdepositamount;
        private long _rcmtwdeposittypenum;
        private long _glcodenum;
        private long _rcmtransactionnum;
        private string _rcmtwfindtlcomment = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The deactivation fields are stored independently, and nothing in this class requires
        /// them to agree with deactivatedflag.
        /// </summary>
        private long _deactivatedcodenum;
        private string _deactivatedcomment = Common.Default.ONBASE_DEFAULT_STRING;
        private long _deactivatedflag;
        private long _deactivatedusernum;
        /// <summary>
        /// This is filled lazily by TableName and holds the CLR type name, which matches the table
        /// name passed to TableDefinition in initTableDef.
        /// </summary>
        private static string _tableName;
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.rcmtwfinancedetail"/> class.
        /// </summary>
        public rcmtwfinancedetail()
        { }

        #endregion
        #region Table Definition

        /// <summary>
        /// Overridden method that returns the table definition for this data object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, which is built once when the type
            // is initialized.
            return _tableDef;
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets or sets the value of the <c>rcmtwfinancdtlnum</c> column.
        ///<para>
        /// Unique key value for this object.
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long rcmtwfinancdtlnum
        {
          get { return _rcmtwfinancdtlnum; }
          // The third argument must match the database column name exactly, because it is the
          // column this assignment is reported against.
          set { setFieldIfDifferent(ref _rcmtwfinancdtlnum, value, "rcmtwfinancdtlnum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>rcmtwfinnum</c> column.
        ///<para>
        /// The unique key of the rcm treasury workstation finance table this data is related to
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long rcmtwfinnum
        {
          get { return _rcmtwfinnum; }
          set { setFieldIfDifferent(ref _rcmtwfinnum, value, "rcmtwfinnum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>rcmchecknumber</c> column.
        ///<para>
        /// The check number for this information
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>'InitialValue'</c>, and this column is mapped by default.
        /// </remarks>
        public string rcmchecknumber
        {
          get { return _rcmchecknumber; }
          // The column is Char(50), so a longer check number will not fit the stored column.
          set { setFieldIfDifferent(ref _rcmchecknumber, value, "rcmchecknumber"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>lineitemdepositamount</c> column.
        ///<para>
        /// The dollar amount for this line item
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public decimal lineitemdepositamount
        {
          get { return _lineitemdepositamount; }
          // Currency column values are carried in this decimal without conversion to another
          // numeric type.
          set { setFieldIfDifferent(ref _lineitemdepositamount, value, "lineitemdepositamount"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>rcmtwdeposittypenum</c> column.
        ///<para>
        /// The unique key of the rcm treasury workstation deposit type that this row relates to
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long rcmtwdeposittypenum
        {
          get { return _rcmtwdeposittypenum; }
          set { setFieldIfDifferent(ref _rcmtwdeposittypenum, value, "rcmtwdeposittypenum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>glcodenum</c> column.
        ///<para>
        /// The unique key of the account that is used when the journal entry is created with this line item
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long glcodenum
        {
          get { return _glcodenum; }
          // Zero is the field default, and this class does not check that the account key points
          // to an existing row.
          set { setFieldIfDifferent(ref _glcodenum, value, "glcodenum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>rcmtransactionnum</c> column.
        ///<para>
        /// The unique key that relates this line item to a transaction. Zero means the line item wasn't used with a transaction
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long rcmtransactionnum
        {
          get { return _rcmtransactionnum; }
          // Zero is both the field default and the "not used with a transaction" value, so a new
          // line item counts as unlinked until this is set.
          set { setFieldIfDifferent(ref _rcmtransactionnum, value, "rcmtransactionnum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>rcmtwfindtlcomment</c> column.
        ///<para>
        /// The comment recorded for this line item
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>'InitialValue'</c>, and this column is mapped by default.
        /// </remarks>
        public string rcmtwfindtlcomment
        {
          get { return _rcmtwfindtlcomment; }
          // The column is Char(255), so a longer comment will not fit.
          set { setFieldIfDifferent(ref _rcmtwfindtlcomment, value, "rcmtwfindtlcomment"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>deactivatedcodenum</c> column.
        ///<para>
        /// The unique key of the deactivation code used for this line item.
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long deactivatedcodenum
        {
          get { return _deactivatedcodenum; }
          set { setFieldIfDifferent(ref _deactivatedcodenum, value, "deactivatedcodenum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>deactivatedcomment</c> column.
        ///<para>
        /// The deactivation comment for this line item
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>'InitialValue'</c>, and this column is mapped by default.
        /// </remarks>
        public string deactivatedcomment
        {
          get { return _deactivatedcomment; }
          // The column is Char(255), the same width as the line item comment.
          set { setFieldIfDifferent(ref _deactivatedcomment, value, "deactivatedcomment"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>deactivatedflag</c> column.
        ///<para>
        /// Flag indicating this isn't used in the current transaction. 0-used 1-deactivated
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long deactivatedflag
        {
          get { return _deactivatedflag; }
          // The declared values are 0 and 1, but the property accepts any long and does not
          // validate them.
          set { setFieldIfDifferent(ref _deactivatedflag, value, "deactivatedflag"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>deactivatedusernum</c> column.
        ///<para>
        /// The unique key of the user that deactivated this line item
        ///</para>
        /// </summary>
        /// <remarks>
        /// The underlying field is initialized from the database to the default value of
        /// <c>0</c>, and this column is mapped by default.
        /// </remarks>
        public long deactivatedusernum
        {
          get { return _deactivatedusernum; }
          set { setFieldIfDifferent(ref _deactivatedusernum, value, "deactivatedusernum"); }
        }
        /// <summary>
        /// Gets the name of the associated data table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // This check has no lock, but every caller computes the same string, so a
                // concurrent first read at worst assigns the same value twice.
                if (_tableName == null)
                {
                    // The type name equals the table name only while the class name and the name
                    // passed to TableDefinition stay identical.
                    _tableName = typeof(rcmtwfinancedetail).Name;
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
            // Only the fields registered in this action are read from or written to rows; a new
            // column needs an entry here as well as in initTableDef, Columns and Columns.All.
            builder.SetMapAction((objectMapper) =>
            {
                // Each field is passed by ref so the mapper can write the row value directly into
                // the backing field and skip the property setter.
                objectMapper.MapColumn(ref this._rcmtwfinancdtlnum, Columns.RCMTWFINANCDTLNUM);
                objectMapper.MapColumn(ref this._rcmtwfinnum, Columns.RCMTWFINNUM);
                objectMapper.MapColumn(ref this._rcmchecknumber, Columns.RCMCHECKNUMBER);
                objectMapper.MapColumn(ref this._lineitemdepositamount, Columns.LINEITEMDEPOSITAMOUNT);
                objectMapper.MapColumn(ref this._rcmtwdeposittypenum, Columns.RCMTWDEPOSITTYPENUM);
                objectMapper.MapColumn(ref this._glcodenum, Columns.GLCODENUM);
                objectMapper.MapColumn(ref this._rcmtransactionnum, Columns.RCMTRANSACTIONNUM);
                objectMapper.MapColumn(ref this._rcmtwfindtlcomment, Columns.RCMTWFINDTLCOMMENT);
                objectMapper.MapColumn(ref this._deactivatedcodenum, Columns.DEACTIVATEDCODENUM);
                objectMapper.MapColumn(ref this._deactivatedcomment, Columns.DEACTIVATEDCOMMENT);
                objectMapper.MapColumn(ref this._deactivatedflag, Columns.DEACTIVATEDFLAG);
                objectMapper.MapColumn(ref this._deactivatedusernum, Columns.DEACTIVATEDUSERNUM);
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
            // A non-zero key is left unchanged, so an object that already has a key, or one set
            // explicitly by the caller, never receives a second generated one.
            if (this.rcmtwfinancdtlnum == 0L)
            {
                // Set key from RCMTWFINANCEDETAIL_NUM 
                // Legacy key for table rcmtwfinancedetail.
                // Assigning through the property, rather than the field, keeps this change
                // recorded the same way as any other property set.
                this.rcmtwfinancdtlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTWFinanceDetailNum);
            }
        }

        /// <summary>
        /// Indicates whether or not the object has specified that it generates key values in a non-standard way.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // false leaves key generation to the framework's standard path, which calls
            // SetMaxnumKey.
            get { return false; }
        }

        #endregion

        #region initTableDef

        /// <summary>
        /// This builds the column and index metadata once; the array positions used here are the
        /// positions the indexes refer to.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // column definitions
            ColumnDefinition[] cDefs = new ColumnDefinition[12];
            // Integer columns are declared 4 bytes wide in the column docs, while the properties
            // are long, so the stored range is narrower than the property type.
            cDefs[0] = new ColumnDefinition("rcmtwfinancdtlnum", DataType.Integer);
            cDefs[0].Property = "_rcmtwfinancdtlnum";
            // This is the only primary column, and the rcmtwfinancedetail1 index makes it unique.
            cDefs[0].IsPrimary = true;
            cDefs[0].IsIdentity = false;
            // Only the primary key column has a non-zero MaxNumKey, and every other column here
            // uses 0.
            cDefs[0].MaxNumKey = 1035;
            // This column links a line item to its parent finance row and is the one that carries
            // the second index.
            cDefs[1] = new ColumnDefinition("rcmtwfinnum", DataType.Integer);
            cDefs[1].Property = "_rcmtwfinnum";
            cDefs[1].IsPrimary = false;
            cDefs[1].IsIdentity = false;
            cDefs[1].MaxNumKey = 0;
            // The length 50 here must stay in step with the column documentation and with whatever
            // the caller stores.
            cDefs[2] = new ColumnDefinition("rcmchecknumber", DataType.Char, 50);
            cDefs[2].Property = "_rcmchecknumber";
            cDefs[2].IsPrimary = false;
            cDefs[2].IsIdentity = false;
            cDefs[2].MaxNumKey = 0;
            // Currency maps to the decimal field; the column docs give its size as 18.
            cDefs[3] = new ColumnDefinition("lineitemdepositamount", DataType.Currency);
            cDefs[3].Property = "_lineitemdepositamount";
            cDefs[3].IsPrimary = false;
            cDefs[3].IsIdentity = false;
            cDefs[3].MaxNumKey = 0;
            cDefs[4] = new ColumnDefinition("rcmtwdeposittypenum", DataType.Integer);
            cDefs[4].Property = "_rcmtwdeposittypenum";
            cDefs[4].IsPrimary = false;
            cDefs[4].IsIdentity = false;
            cDefs[4].MaxNumKey = 0;
            cDefs[5] = new ColumnDefinition("glcodenum", DataType.Integer);
            cDefs[5].Property = "_glcodenum";
            cDefs[5].IsPrimary = false;
            cDefs[5].IsIdentity = false;
            cDefs[5].MaxNumKey = 0;
            cDefs[6] = new ColumnDefinition("rcmtransactionnum", DataType.Integer);
            cDefs[6].Property = "_rcmtransactionnum";
            cDefs[6].IsPrimary = false;
            cDefs[6].IsIdentity = false;
            cDefs[6].MaxNumKey = 0;
            // The three Char columns use widths of 50, 255 and 255, and each definition carries
            // its own length.
            cDefs[7] = new ColumnDefinition("rcmtwfindtlcomment", DataType.Char, 255);
            cDefs[7].Property = "_rcmtwfindtlcomment";
            cDefs[7].IsPrimary = false;
            cDefs[7].IsIdentity = false;
            cDefs[7].MaxNumKey = 0;
            cDefs[8] = new ColumnDefinition("deactivatedcodenum", DataType.Integer);
            cDefs[8].Property = "_deactivatedcodenum";
            cDefs[8].IsPrimary = false;
            cDefs[8].IsIdentity = false;
            cDefs[8].MaxNumKey = 0;
            cDefs[9] = new ColumnDefinition("deactivatedcomment", DataType.Char, 255);
            cDefs[9].Property = "_deactivatedcomment";
            cDefs[9].IsPrimary = false;
            cDefs[9].IsIdentity = false;
            cDefs[9].MaxNumKey = 0;
            // This column is declared as Integer even though it only records used or deactivated.
            cDefs[10] = new ColumnDefinition("deactivatedflag", DataType.Integer);
            cDefs[10].Property = "_deactivatedflag";
            cDefs[10].IsPrimary = false;
            cDefs[10].IsIdentity = false;
            cDefs[10].MaxNumKey = 0;
            cDefs[11] = new ColumnDefinition("deactivatedusernum", DataType.Integer);
            cDefs[11].Property = "_deactivatedusernum";
            cDefs[11].IsPrimary = false;
            cDefs[11].IsIdentity = false;
            cDefs[11].MaxNumKey = 0;

            // index definitions
            IndexDefinition[] iDefs = new IndexDefinition[2];
            // The unique index on the key column rejects duplicate keys at the database level,
            // even if two objects are given the same key in memory.
            iDefs[0] = new IndexDefinition("rcmtwfinancedetail1", new ColumnDefinition[]{ cDefs[0] }, DbSpace.PTBL1);
            iDefs[0].IsUnique = true;
            // This index is not unique because many line items can share one parent finance row.
            iDefs[1] = new IndexDefinition("rcmtwfinancedetail2", new ColumnDefinition[]{ cDefs[1] }, DbSpace.PTBL1);

            // The CLR type passed here ties the definition back to this class, and the name passed
            // here must equal TableName.
            return new TableDefinition("rcmtwfinancedetail", cDefs, iDefs, DbSpace.PTBL1, typeof(rcmtwfinancedetail), "dranerel");
        }

        #endregion

        /// <summary>
        /// Static fields are initialized in textual order, so this runs after _tableName but before
        /// the nested Columns class reads _tableDef.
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
            /// <item><description><i>PropertyName:</i> RCMTWFinancDtlNum</description></item>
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
            public static readonly IntegerColumn RCMTWFINANCDTLNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwfinancdtlnum", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmTWFinNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The unique key of the rcm treasury workstation finance table this data is related to
            ///</para>
            /// </summary>
            public static readonly IntegerColumn RCMTWFINNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwfinnum", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmCheckNumber</description></item>
            /// <item><description><i>DataType:</i> Char</description></item>
            /// <item><description><i>Size:</i> 50</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>InitialValue</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The check number for this information
            ///</para>
            /// </summary>
            public static readonly CharColumn RCMCHECKNUMBER = DatabaseColumn.Create<CharColumn>("rcmchecknumber", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> LineItemDepositAmount</description></item>
            /// <item><description><i>DataType:</i> Currency</description></item>
            /// <item><description><i>Size:</i> 18</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The dollar amount for this line item
            ///</para>
            /// </summary>
            public static readonly CurrencyColumn LINEITEMDEPOSITAMOUNT = DatabaseColumn.Create<CurrencyColumn>("lineitemdepositamount", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmTWDepositTypeNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The unique key of the rcm treasury workstation deposit type that this row relates to
            ///</para>
            /// </summary>
            public static readonly IntegerColumn RCMTWDEPOSITTYPENUM = DatabaseColumn.Create<IntegerColumn>("rcmtwdeposittypenum", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> GlCodeNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The unique key of the account that is used when the journal entry is created with this line item
            ///</para>
            /// </summary>
            public static readonly IntegerColumn GLCODENUM = DatabaseColumn.Create<IntegerColumn>("glcodenum", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmtransactionnum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The unique key that relates this line item to a transaction. Zero means the line item wasn't used with a transaction
            ///</para>
            /// </summary>
            public static readonly IntegerColumn RCMTRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("rcmtransactionnum", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmTWFinDtlComment</description></item>
            /// <item><description><i>DataType:</i> Char</description></item>
            /// <item><description><i>Size:</i> 255</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>InitialValue</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The comment recorded for this line item
            ///</para>
            /// </summary>
            public static readonly CharColumn RCMTWFINDTLCOMMENT = DatabaseColumn.Create<CharColumn>("rcmtwfindtlcomment", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> DeactivatedCodeNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The unique key of the deactivation code used for this line item.
            ///</para>
            /// </summary>
            public static readonly IntegerColumn DEACTIVATEDCODENUM = DatabaseColumn.Create<IntegerColumn>("deactivatedcodenum", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> deactivatedComment</description></item>
            /// <item><description><i>DataType:</i> Char</description></item>
            /// <item><description><i>Size:</i> 255</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>InitialValue</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The deactivation comment for this line item
            ///</para>
            /// </summary>
            public static readonly CharColumn DEACTIVATEDCOMMENT = DatabaseColumn.Create<CharColumn>("deactivatedcomment", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> deactivatedFlag</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// Flag indicating this isn't used in the current transaction. 0-used 1-deactivated
            ///</para>
            /// </summary>
            public static readonly IntegerColumn DEACTIVATEDFLAG = DatabaseColumn.Create<IntegerColumn>("deactivatedflag", _tableDef);

            /// <summary>
            /// Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> deactivatedUserNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///         ///<para>
            /// The unique key of the user that deactivated this line item
            ///</para>
            /// </summary>
            public static readonly IntegerColumn DEACTIVATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("deactivatedusernum", _tableDef);

            /// <summary>
            /// Object representing all of the columns in this data table.
            /// </summary>
            /// <remarks>
            /// This is generally used when an operation should apply to all columns within
            /// the table, such as Select and Insert queries.
            /// </remarks>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                RCMTWFINANCDTLNUM,
                RCMTWFINNUM,
                RCMCHECKNUMBER,
                LINEITEMDEPOSITAMOUNT,
                RCMTWDEPOSITTYPENUM,
                GLCODENUM,
                RCMTRANSACTIONNUM,
                RCMTWFINDTLCOMMENT,
                DEACTIVATEDCODENUM,
                DEACTIVATEDCOMMENT,
                DEACTIVATEDFLAG,
                DEACTIVATEDUSERNUM
            });
        }

        /// <summary>
        /// Database column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// RCMTWFINANCDTLNUM Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> RCMTWFinancDtlNum</description></item>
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
            public const string RCMTWFINANCDTLNUM = "rcmtwfinancdtlnum";

            /// <summary>
            /// RCMTWFINNUM Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmTWFinNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The unique key of the rcm treasury workstation finance table this data is related to
            /// </para>
            /// </summary>
            public const string RCMTWFINNUM = "rcmtwfinnum";

            /// <summary>
            /// RCMCHECKNUMBER Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmCheckNumber</description></item>
            /// <item><description><i>DataType:</i> Char</description></item>
            /// <item><description><i>Size:</i> 50</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>InitialValue</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The check number for this information
            /// </para>
            /// </summary>
            public const string RCMCHECKNUMBER = "rcmchecknumber";

            /// <summary>
            /// LINEITEMDEPOSITAMOUNT Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> LineItemDepositAmount</description></item>
            /// <item><description><i>DataType:</i> Currency</description></item>
            /// <item><description><i>Size:</i> 18</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The dollar amount for this line item
            /// </para>
            /// </summary>
            public const string LINEITEMDEPOSITAMOUNT = "lineitemdepositamount";

            /// <summary>
            /// RCMTWDEPOSITTYPENUM Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmTWDepositTypeNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The unique key of the rcm treasury workstation deposit type that this row relates to
            /// </para>
            /// </summary>
            public const string RCMTWDEPOSITTYPENUM = "rcmtwdeposittypenum";

            /// <summary>
            /// GLCODENUM Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> GlCodeNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The unique key of the account that is used when the journal entry is created with this line item
            /// </para>
            /// </summary>
            public const string GLCODENUM = "glcodenum";

            /// <summary>
            /// RCMTRANSACTIONNUM Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmtransactionnum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The unique key that relates this line item to a transaction. Zero means the line item wasn't used with a transaction
            /// </para>
            /// </summary>
            public const string RCMTRANSACTIONNUM = "rcmtransactionnum";

            /// <summary>
            /// RCMTWFINDTLCOMMENT Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> rcmTWFinDtlComment</description></item>
            /// <item><description><i>DataType:</i> Char</description></item>
            /// <item><description><i>Size:</i> 255</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>InitialValue</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The comment recorded for this line item
            /// </para>
            /// </summary>
            public const string RCMTWFINDTLCOMMENT = "rcmtwfindtlcomment";

            /// <summary>
            /// DEACTIVATEDCODENUM Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> DeactivatedCodeNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The unique key of the deactivation code used for this line item.
            /// </para>
            /// </summary>
            public const string DEACTIVATEDCODENUM = "deactivatedcodenum";

            /// <summary>
            /// DEACTIVATEDCOMMENT Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> deactivatedComment</description></item>
            /// <item><description><i>DataType:</i> Char</description></item>
            /// <item><description><i>Size:</i> 255</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>InitialValue</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The deactivation comment for this line item
            /// </para>
            /// </summary>
            public const string DEACTIVATEDCOMMENT = "deactivatedcomment";

            /// <summary>
            /// DEACTIVATEDFLAG Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> deactivatedFlag</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// Flag indicating this isn't used in the current transaction. 0-used 1-deactivated
            /// </para>
            /// </summary>
            public const string DEACTIVATEDFLAG = "deactivatedflag";

            /// <summary>
            /// DEACTIVATEDUSERNUM Column Information
            /// <list type="bullet">
            /// <item><description><i>PropertyName:</i> deactivatedUserNum</description></item>
            /// <item><description><i>DataType:</i> Integer</description></item>
            /// <item><description><i>Size:</i> 4</description></item>
            /// <item><description><i>AllowNulls:</i> false</description></item>
            /// <item><description><i>DefaultValue:</i> <c>0</c></description></item>
            /// <item><description><i>Attributes:</i> None</description></item>
            /// </list>
            ///
            /// <para>
            /// The unique key of the user that deactivated this line item
            /// </para>
            /// </summary>
            public const string DEACTIVATEDUSERNUM = "deactivatedusernum";
        }
    }
}
