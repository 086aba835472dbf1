/*
 * Maps four database tables, spsmappings, spsrules, spsschedule and spsweb, onto serializable
 * DataObject classes, with one row per instance. Each class builds its TableDefinition once, in a
 * static initializer that calls initTableDef; GetTableDefinition returns that shared object, and
 * the nested Columns fields are created against it by name. InitializeColumns pairs each private
 * field with its Columns entry, and the public setters send changes through setFieldIfDifferent.
 * spsmappings and spsweb have an integer primary column that SetMaxnumKey fills from KeyGenerator
 * while it is still 0; spsrules and spsschedule declare no primary column, and their SetMaxnumKey
 * does nothing. Each column name is written as a string in the setter, initTableDef, Columns and
 * ColumnNames, and all of these copies must stay equal.
 */
using System;
using Meldanix.Types;

#pragma warning disable 162

namespace FenteLor
{
    /// <summary>
    /// One row of the spsmappings table: an spsconfignum and spsfieldid together with a keytypenum
    /// and an spsfieldtype, keyed by spsmappingnum.
    /// </summary>
    [Serializable()]
    public sealed class spsmappings : Meldanix.Data.DataObject
    {

        #region InstanceMembers

        private long _spsconfignum;
        /// <summary>
        /// String fields start at the shared default string constant rather than being left
        /// unassigned, so a new object's getters return that constant until a setter or a load
        /// replaces it.
        /// </summary>
        private string _spsfieldid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _keytypenum;
        /// <summary>
        /// Primary key of the row. 0 marks it as not yet assigned, and that is the only case
        /// SetMaxnumKey acts on.
        /// </summary>
        private long _spsmappingnum;
        private string _spsfieldtype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Backing cache for TableName; it stays null until TableName is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Every instance returns the same static definition, built once by initTableDef when the
        /// type is initialized.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes the backing field by reference to setFieldIfDifferent, together with
        /// the column name as a string. That string must equal the name used in initTableDef and
        /// ColumnNames.
        /// </summary>
        public long spsconfignum
        {
            get { return _spsconfignum; }
            set { this.setFieldIfDifferent(ref _spsconfignum, value, "spsconfignum"); }
        }

        public string spsfieldid
        {
            get { return _spsfieldid; }
            set { this.setFieldIfDifferent(ref _spsfieldid, value, "spsfieldid"); }
        }

        public long keytypenum
        {
            get { return _keytypenum; }
            set { this.setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
        }

        public long spsmappingnum
        {
            get { return _spsmappingnum; }
            set { this.setFieldIfDifferent(ref _spsmappingnum, value, "spsmappingnum"); }
        }

        public string spsfieldtype
        {
            get { return _spsfieldtype; }
            set { this.setFieldIfDifferent(ref _spsfieldtype, value, "spsfieldtype"); }
        }

        /// <summary>
        /// Lazily caches the class name, "spsmappings". It agrees with the table name passed to
        /// TableDefinition in initTableDef only because the class and the table share that name;
        /// renaming the class would change this value but not the definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(spsmappings).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action rather than mapping now. The lambda captures this, so each
        /// MapColumn call receives this instance's own field by reference whenever the builder runs
        /// it. Each of the five columns in initTableDef has one line here; a column added there
        /// without a line here is not paired with any field by this action.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                 objectMapper.MapColumn(ref _spsconfignum, Columns.SPSCONFIGNUM);
                 objectMapper.MapColumn(ref _spsfieldid, Columns.SPSFIELDID);
                 objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                 objectMapper.MapColumn(ref _spsmappingnum, Columns.SPSMAPPINGNUM);
                 objectMapper.MapColumn(ref _spsfieldtype, Columns.SPSFIELDTYPE);
            });
        }

        /// <summary>
        /// Fills the primary key only while it is still 0. Example: a new row with spsmappingnum 0
        /// gets whatever GenerateLegacyKey returns for this data source and the SPSMAPPINGNUM key,
        /// while a row already holding 57 keeps 57. A second call therefore leaves a nonzero key
        /// unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.spsmappingnum == (long)0)
            {
                             
                // Assigns through the property rather than the field, so the new key goes through
                // setFieldIfDifferent like any other edit.
                this.spsmappingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.SPSMAPPINGNUM);
            }
        } //SetMaxnumKey

        /// <summary>
        /// Constant false here, as it is in all four classes of this file.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion InstanceMembers
        /// <summary>
        /// Builds the schema once: five columns in the same order as the fields and Columns.All,
        /// then two indexes. The indexes reuse the ColumnDefinition objects from tempColumns, so
        /// each index refers to the very column instance rather than to a name.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The array size must match the number of columns filled below; assigning
            // tempColumns[5] without raising the size to 6 throws IndexOutOfRangeException.
            Meldanix.Data.ColumnDefinition[] tempColumns = new Meldanix.Data.ColumnDefinition[ 5 ];
            tempColumns[0] = new Meldanix.Data.ColumnDefinition("spsconfignum", ( Meldanix.Data.DataType.Integer ));
            // Property names the private backing field, not the public property. Renaming
            // _spsconfignum without editing this string leaves it naming a field that no longer
            // exists.
            tempColumns[0].Property = "_spsconfignum";
            tempColumns[0].IsPrimary = false;
            tempColumns[0].IsIdentity = false;
            tempColumns[0].MaxNumKey = 0;
            // Char column with size 100; spsfieldtype below is declared with the same size.
            tempColumns[1] = new Meldanix.Data.ColumnDefinition("spsfieldid", ( Meldanix.Data.DataType.Char ), 100);
            tempColumns[1].Property = "_spsfieldid";
            tempColumns[1].IsPrimary = false;
            tempColumns[1].IsIdentity = false;
            tempColumns[1].MaxNumKey = 0;
            tempColumns[2] = new Meldanix.Data.ColumnDefinition("keytypenum", ( Meldanix.Data.DataType.Integer ));
            tempColumns[2].Property = "_keytypenum";
            tempColumns[2].IsPrimary = false;
            tempColumns[2].IsIdentity = false;
            tempColumns[2].MaxNumKey = 0;
            tempColumns[3] = new Meldanix.Data.ColumnDefinition("spsmappingnum", ( Meldanix.Data.DataType.Integer ));
            tempColumns[3].Property = "_spsmappingnum";
            // spsmappingnum is the only primary column of this table and the only one with a
            // nonzero MaxNumKey, and it is the field SetMaxnumKey fills.
            tempColumns[3].IsPrimary = true;
            tempColumns[3].IsIdentity = false;
            tempColumns[3].MaxNumKey = 406;
            tempColumns[4] = new Meldanix.Data.ColumnDefinition("spsfieldtype", ( Meldanix.Data.DataType.Char ), 100);
            tempColumns[4].Property = "_spsfieldtype";
            tempColumns[4].IsPrimary = false;
            tempColumns[4].IsIdentity = false;
            tempColumns[4].MaxNumKey = 0;
            // Two indexes, both in HSIDATA: spsmappings1 on spsconfignum and spsmappings2 on the
            // primary column spsmappingnum. Neither sets IsUnique here, unlike the spsweb index.
            Meldanix.Data.IndexDefinition[] tempIndexes = new Meldanix.Data.IndexDefinition[ 2 ];
            tempIndexes[0] = new Meldanix.Data.IndexDefinition( "spsmappings1", new Meldanix.Data.ColumnDefinition[]{tempColumns[0]}, Meldanix.Data.DbSpace.HSIDATA );
            tempIndexes[1] = new Meldanix.Data.IndexDefinition( "spsmappings2", new Meldanix.Data.ColumnDefinition[]{tempColumns[3]}, Meldanix.Data.DbSpace.HSIDATA );
            // The table name string and typeof(spsmappings) tie this definition to this class.
            return new Meldanix.Data.TableDefinition("spsmappings", tempColumns, tempIndexes, Meldanix.Data.DbSpace.HSIDATA, typeof(spsmappings), "dranerel");
        } //initTableDef
        /// <summary>
        /// Runs initTableDef during type initialization. Columns reads this field, so its column
        /// objects are bound to this definition.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #region snippet_Columns
        /// <summary>
        /// Typed column handles used by InitializeColumns and available to queries, each created
        /// against _tableDef by name; the name must match a column in initTableDef. Touching any
        /// member initializes Columns, which in turn needs the outer class's static _tableDef.
        /// </summary>
        public static class Columns
        {
            #region snippet_Columns_spsconfignum
            public static readonly Meldanix.Data.IntegerColumn SPSCONFIGNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >("spsconfignum", _tableDef);
            #endregion snippet_Columns_spsconfignum
            #region snippet_Columns_spsfieldid
            public static readonly Meldanix.Data.CharColumn SPSFIELDID = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("spsfieldid", _tableDef);
            #endregion snippet_Columns_spsfieldid
            #region snippet_Columns_keytypenum
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >("keytypenum", _tableDef);
            #endregion snippet_Columns_keytypenum
            #region snippet_Columns_spsmappingnum
            public static readonly Meldanix.Data.IntegerColumn SPSMAPPINGNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >("spsmappingnum", _tableDef);
            #endregion snippet_Columns_spsmappingnum
            #region snippet_Columns_spsfieldtype
            public static readonly Meldanix.Data.CharColumn SPSFIELDTYPE = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("spsfieldtype", _tableDef);
            #endregion snippet_Columns_spsfieldtype
            #region snippet_Columns_All_Def
            /// <summary>
            /// Lists the five columns in definition order. A new column needs an entry here as well
            /// as in initTableDef, InitializeColumns and ColumnNames.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { SPSCONFIGNUM, SPSFIELDID, KEYTYPENUM, SPSMAPPINGNUM, SPSFIELDTYPE });
            #endregion snippet_Columns_All_Def
        }
        #endregion snippet_Columns

        #region snippet_ColumnNames
        /// <summary>
        /// Compile-time string copies of the column names, usable where a constant is required.
        /// They are not linked to Columns, so both must be edited together.
        /// </summary>
        public static class ColumnNames
        {
            public const string SPSCONFIGNUM = "spsconfignum";
            public const string SPSFIELDID = "spsfieldid";
            public const string KEYTYPENUM = "keytypenum";
            public const string SPSMAPPINGNUM = "spsmappingnum";
            public const string SPSFIELDTYPE = "spsfieldtype";
        }
        #endregion snippet_ColumnNames
    }
}
namespace FenteLor
{
    /// <summary>
    /// One row of spsrules: an spsconfignum and spsfieldid with a fieldvalue. The definition marks
    /// no column as primary.
    /// </summary>
    [Serializable()]
    public sealed class spsrules : Meldanix.Data.DataObject
    {

        #region InstanceMembers

        private long _spsconfignum;
        private string _spsfieldid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Starts at the same shared default string as the other string fields.
        /// </summary>
        private string _fieldvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long spsconfignum
        {
            get { return _spsconfignum; }
            set { this.setFieldIfDifferent(ref _spsconfignum, value, "spsconfignum"); }
        }

        public string spsfieldid
        {
            get { return _spsfieldid; }
            set { this.setFieldIfDifferent(ref _spsfieldid, value, "spsfieldid"); }
        }

        public string fieldvalue
        {
            get { return _fieldvalue; }
            set { this.setFieldIfDifferent(ref _fieldvalue, value, "fieldvalue"); }
        }

        /// <summary>
        /// Yields "spsrules", which matches the table name passed in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(spsrules).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Same pattern as spsmappings: three MapColumn calls, one for each column of initTableDef,
        /// each using the matching Columns handle.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                 objectMapper.MapColumn(ref _spsconfignum, Columns.SPSCONFIGNUM);
                 objectMapper.MapColumn(ref _spsfieldid, Columns.SPSFIELDID);
                 objectMapper.MapColumn(ref _fieldvalue, Columns.FIELDVALUE);
            });
        }

        /// <summary>
        /// Empty because this table defines no primary column, so there is no key to fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        } //SetMaxnumKey

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion InstanceMembers
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] tempColumns = new Meldanix.Data.ColumnDefinition[ 3 ];
            tempColumns[0] = new Meldanix.Data.ColumnDefinition("spsconfignum", ( Meldanix.Data.DataType.Integer ));
            tempColumns[0].Property = "_spsconfignum";
            tempColumns[0].IsPrimary = false;
            tempColumns[0].IsIdentity = false;
            tempColumns[0].MaxNumKey = 0;
            // spsfieldid keeps size 100 here, the same as in spsmappings.
            tempColumns[1] = new Meldanix.Data.ColumnDefinition("spsfieldid", ( Meldanix.Data.DataType.Char ), 100);
            tempColumns[1].Property = "_spsfieldid";
            tempColumns[1].IsPrimary = false;
            tempColumns[1].IsIdentity = false;
            tempColumns[1].MaxNumKey = 0;
            // fieldvalue is declared with size 250, larger than the 100 used for spsfieldid.
            tempColumns[2] = new Meldanix.Data.ColumnDefinition("fieldvalue", ( Meldanix.Data.DataType.Char ), 250);
            tempColumns[2].Property = "_fieldvalue";
            tempColumns[2].IsPrimary = false;
            tempColumns[2].IsIdentity = false;
            tempColumns[2].MaxNumKey = 0;
            // A single non-unique-flagged index, spsrules1, on spsconfignum, stored in HSIDATA
            // like the table.
            Meldanix.Data.IndexDefinition[] tempIndexes = new Meldanix.Data.IndexDefinition[ 1 ];
            tempIndexes[0] = new Meldanix.Data.IndexDefinition( "spsrules1", new Meldanix.Data.ColumnDefinition[]{tempColumns[0]}, Meldanix.Data.DbSpace.HSIDATA );
            return new Meldanix.Data.TableDefinition("spsrules", tempColumns, tempIndexes, Meldanix.Data.DbSpace.HSIDATA, typeof(spsrules), "dranerel");
        } //initTableDef
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #region snippet_Columns
        /// <summary>
        /// Three handles bound to this class's _tableDef; their names and types must match the Char
        /// and Integer columns declared above.
        /// </summary>
        public static class Columns
        {
            #region snippet_Columns_spsconfignum
            public static readonly Meldanix.Data.IntegerColumn SPSCONFIGNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >("spsconfignum", _tableDef);
            #endregion snippet_Columns_spsconfignum
            #region snippet_Columns_spsfieldid
            public static readonly Meldanix.Data.CharColumn SPSFIELDID = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("spsfieldid", _tableDef);
            #endregion snippet_Columns_spsfieldid
            #region snippet_Columns_fieldvalue
            public static readonly Meldanix.Data.CharColumn FIELDVALUE = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("fieldvalue", _tableDef);
            #endregion snippet_Columns_fieldvalue
            #region snippet_Columns_All_Def
            /// <summary>
            /// All three columns, in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { SPSCONFIGNUM, SPSFIELDID, FIELDVALUE });
            #endregion snippet_Columns_All_Def
        }
        #endregion snippet_Columns

        #region snippet_ColumnNames
        /// <summary>
        /// Constant copies of the three column names; they must be kept equal to the strings in
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string SPSCONFIGNUM = "spsconfignum";
            public const string SPSFIELDID = "spsfieldid";
            public const string FIELDVALUE = "fieldvalue";
        }
        #endregion snippet_ColumnNames
    }
}
namespace FenteLor
{
    /// <summary>
    /// One row of spsschedule: for an spsconfignum it holds days, months and years values, a caml
    /// text, a flags value and lastrundate. Like spsrules, it has no primary column.
    /// </summary>
    [Serializable()]
    public sealed class spsschedule : Meldanix.Data.DataObject
    {

        #region InstanceMembers

        private long _spsconfignum;
        /// <summary>
        /// days, months and years are separate integer columns; this class combines or checks none
        /// of them.
        /// </summary>
        private long _days;
        private long _months;
        private long _years;
        private string _caml = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// No bit meanings are defined in this class; the value is stored and returned as it is
        /// set.
        /// </summary>
        private long _flags;
        /// <summary>
        /// Starts at the shared default DateTime constant, which is what a new object returns until
        /// the field is set or loaded.
        /// </summary>
        private System.DateTime _lastrundate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private static string _tableName;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long spsconfignum
        {
            get { return _spsconfignum; }
            set { this.setFieldIfDifferent(ref _spsconfignum, value, "spsconfignum"); }
        }

        public long days
        {
            get { return _days; }
            set { this.setFieldIfDifferent(ref _days, value, "days"); }
        }

        public long months
        {
            get { return _months; }
            set { this.setFieldIfDifferent(ref _months, value, "months"); }
        }

        public long years
        {
            get { return _years; }
            set { this.setFieldIfDifferent(ref _years, value, "years"); }
        }

        public string caml
        {
            get { return _caml; }
            set { this.setFieldIfDifferent(ref _caml, value, "caml"); }
        }

        public long flags
        {
            get { return _flags; }
            set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public System.DateTime lastrundate
        {
            get { return _lastrundate; }
            set { this.setFieldIfDifferent(ref _lastrundate, value, "lastrundate"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(spsschedule).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Seven MapColumn calls, matching the seven columns of initTableDef, including the Varchar
        /// caml and the DateTime lastrundate.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                 objectMapper.MapColumn(ref _spsconfignum, Columns.SPSCONFIGNUM);
                 objectMapper.MapColumn(ref _days, Columns.DAYS);
                 objectMapper.MapColumn(ref _months, Columns.MONTHS);
                 objectMapper.MapColumn(ref _years, Columns.YEARS);
                 objectMapper.MapColumn(ref _caml, Columns.CAML);
                 objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                 objectMapper.MapColumn(ref _lastrundate, Columns.LASTRUNDATE);
            });
        }

        /// <summary>
        /// Empty because no column of this table is primary.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        } //SetMaxnumKey

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion InstanceMembers
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Seven columns; the array size has to track the count assigned below.
            Meldanix.Data.ColumnDefinition[] tempColumns = new Meldanix.Data.ColumnDefinition[ 7 ];
            tempColumns[0] = new Meldanix.Data.ColumnDefinition("spsconfignum", ( Meldanix.Data.DataType.Integer ));
            tempColumns[0].Property = "_spsconfignum";
            tempColumns[0].IsPrimary = false;
            tempColumns[0].IsIdentity = false;
            tempColumns[0].MaxNumKey = 0;
            tempColumns[1] = new Meldanix.Data.ColumnDefinition("days", ( Meldanix.Data.DataType.Integer ));
            tempColumns[1].Property = "_days";
            tempColumns[1].IsPrimary = false;
            tempColumns[1].IsIdentity = false;
            tempColumns[1].MaxNumKey = 0;
            tempColumns[2] = new Meldanix.Data.ColumnDefinition("months", ( Meldanix.Data.DataType.Integer ));
            tempColumns[2].Property = "_months";
            tempColumns[2].IsPrimary = false;
            tempColumns[2].IsIdentity = false;
            tempColumns[2].MaxNumKey = 0;
            tempColumns[3] = new Meldanix.Data.ColumnDefinition("years", ( Meldanix.Data.DataType.Integer ));
            tempColumns[3].Property = "_years";
            tempColumns[3].IsPrimary = false;
            tempColumns[3].IsIdentity = false;
            tempColumns[3].MaxNumKey = 0;
            // caml is a Varchar of size 64000, unlike the fixed Char columns elsewhere; its
            // Columns entry is a VarcharColumn to match.
            tempColumns[4] = new Meldanix.Data.ColumnDefinition("caml", ( Meldanix.Data.DataType.Varchar ), 64000);
            tempColumns[4].Property = "_caml";
            tempColumns[4].IsPrimary = false;
            tempColumns[4].IsIdentity = false;
            tempColumns[4].MaxNumKey = 0;
            tempColumns[5] = new Meldanix.Data.ColumnDefinition("flags", ( Meldanix.Data.DataType.Integer ));
            tempColumns[5].Property = "_flags";
            tempColumns[5].IsPrimary = false;
            tempColumns[5].IsIdentity = false;
            tempColumns[5].MaxNumKey = 0;
            // A Datetime column, paired with a DateTimeColumn handle in Columns and a
            // System.DateTime field.
            tempColumns[6] = new Meldanix.Data.ColumnDefinition("lastrundate", ( Meldanix.Data.DataType.Datetime ));
            tempColumns[6].Property = "_lastrundate";
            tempColumns[6].IsPrimary = false;
            tempColumns[6].IsIdentity = false;
            tempColumns[6].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] tempIndexes = new Meldanix.Data.IndexDefinition[ 1 ];
            // The index and the table are placed in DbSpace.DICTIONARY, whereas the other three
            // tables in this file use HSIDATA.
            tempIndexes[0] = new Meldanix.Data.IndexDefinition( "spsschedule1", new Meldanix.Data.ColumnDefinition[]{tempColumns[0]}, Meldanix.Data.DbSpace.DICTIONARY );
            return new Meldanix.Data.TableDefinition("spsschedule", tempColumns, tempIndexes, Meldanix.Data.DbSpace.DICTIONARY, typeof(spsschedule), "dranerel");
        } //initTableDef
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #region snippet_Columns
        /// <summary>
        /// Each handle's generic type has to agree with the DataType given in initTableDef:
        /// IntegerColumn for Integer, VarcharColumn for Varchar and DateTimeColumn for Datetime.
        /// </summary>
        public static class Columns
        {
            #region snippet_Columns_Common_SPSCONFIGNUM
            public static readonly Meldanix.Data.IntegerColumn SPSCONFIGNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >("spsconfignum", _tableDef);
            #endregion snippet_Columns_Common_SPSCONFIGNUM
            #region snippet_Columns_Common_DAYS
            public static readonly Meldanix.Data.IntegerColumn DAYS = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >("days", _tableDef);
            #endregion snippet_Columns_Common_DAYS
            #region snippet_Columns_MONTHS
            public static readonly Meldanix.Data.IntegerColumn MONTHS = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >("months", _tableDef);
            #endregion snippet_Columns_MONTHS
            #region snippet_Columns_YEARS
            public static readonly Meldanix.Data.IntegerColumn YEARS = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >("years", _tableDef);
            #endregion snippet_Columns_YEARS
            #region snippet_Columns_Common_CAML
            public static readonly Meldanix.Data.VarcharColumn CAML = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.VarcharColumn >("caml", _tableDef);
            #endregion snippet_Columns_Common_CAML
            #region snippet_Columns_Common_FLAGS
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >("flags", _tableDef);
            #endregion snippet_Columns_Common_FLAGS
            #region snippet_Columns_LASTRUNDATE
            public static readonly Meldanix.Data.DateTimeColumn LASTRUNDATE = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.DateTimeColumn >("lastrundate", _tableDef);
            #endregion snippet_Columns_LASTRUNDATE
            #region snippet_Columns_All_Def
            /// <summary>
            /// All seven columns, in the same order as tempColumns.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { SPSCONFIGNUM, DAYS, MONTHS, YEARS, CAML, FLAGS, LASTRUNDATE });
            #endregion snippet_Columns_All_Def
        }
        #endregion snippet_Columns

        #region snippet_ColumnNames
        /// <summary>
        /// Constant copies of the seven column names, not linked to Columns or initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string SPSCONFIGNUM = "spsconfignum";
            public const string DAYS = "days";
            public const string MONTHS = "months";
            public const string YEARS = "years";
            public const string CAML = "caml";
            public const string FLAGS = "flags";
            public const string LASTRUNDATE = "lastrundate";
        }
        #endregion snippet_ColumnNames
    }
}
namespace FenteLor
{
    /// <summary>
    /// One row of spsweb: a primary spswebnum with urlhash, spsweburl and flags. Its key is filled
    /// the same way as spsmappingnum, but from the SPSWebNum legacy key.
    /// </summary>
    [Serializable()]
    public sealed class spsweb : Meldanix.Data.DataObject
    {

        #region InstanceMembers

        private long _spswebnum;
        /// <summary>
        /// Stored exactly as given. Nothing in this class computes it from spsweburl, so code that
        /// changes the URL has to set this as well if the two are to correspond.
        /// </summary>
        private string _urlhash = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _spsweburl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private static string _tableName;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long spswebnum
        {
            get { return _spswebnum; }
            set { this.setFieldIfDifferent(ref _spswebnum, value, "spswebnum"); }
        }

        public string urlhash
        {
            get { return _urlhash; }
            set { this.setFieldIfDifferent(ref _urlhash, value, "urlhash"); }
        }

        public string spsweburl
        {
            get { return _spsweburl; }
            set { this.setFieldIfDifferent(ref _spsweburl, value, "spsweburl"); }
        }

        public long flags
        {
            get { return _flags; }
            set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(spsweb).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Four MapColumn calls for the four columns of initTableDef, each given the instance field
        /// by reference.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                 objectMapper.MapColumn(ref _spswebnum, Columns.SPSWEBNUM);
                 objectMapper.MapColumn(ref _urlhash, Columns.URLHASH);
                 objectMapper.MapColumn(ref _spsweburl, Columns.SPSWEBURL);
                 objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Example: a new spsweb with spswebnum 0 receives the value GenerateLegacyKey returns for
        /// SPSWebNum, while one loaded with 12 keeps 12.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.spswebnum == (long)0)
            {
                             
                this.spswebnum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.SPSWebNum);
            }
        } //SetMaxnumKey

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion InstanceMembers
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] tempColumns = new Meldanix.Data.ColumnDefinition[ 4 ];
            tempColumns[0] = new Meldanix.Data.ColumnDefinition("spswebnum", ( Meldanix.Data.DataType.Integer ));
            tempColumns[0].Property = "_spswebnum";
            // spswebnum is the primary column, the one SetMaxnumKey fills.
            tempColumns[0].IsPrimary = true;
            tempColumns[0].IsIdentity = false;
            tempColumns[0].MaxNumKey = 405;
            // urlhash is a Char of size 100, while spsweburl below is a Varchar of size 64000.
            tempColumns[1] = new Meldanix.Data.ColumnDefinition("urlhash", ( Meldanix.Data.DataType.Char ), 100);
            tempColumns[1].Property = "_urlhash";
            tempColumns[1].IsPrimary = false;
            tempColumns[1].IsIdentity = false;
            tempColumns[1].MaxNumKey = 0;
            tempColumns[2] = new Meldanix.Data.ColumnDefinition("spsweburl", ( Meldanix.Data.DataType.Varchar ), 64000);
            tempColumns[2].Property = "_spsweburl";
            tempColumns[2].IsPrimary = false;
            tempColumns[2].IsIdentity = false;
            tempColumns[2].MaxNumKey = 0;
            tempColumns[3] = new Meldanix.Data.ColumnDefinition("flags", ( Meldanix.Data.DataType.Integer ));
            tempColumns[3].Property = "_flags";
            tempColumns[3].IsPrimary = false;
            tempColumns[3].IsIdentity = false;
            tempColumns[3].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] tempIndexes = new Meldanix.Data.IndexDefinition[ 1 ];
            tempIndexes[0] = new Meldanix.Data.IndexDefinition( "spsweb1", new Meldanix.Data.ColumnDefinition[]{tempColumns[0]}, Meldanix.Data.DbSpace.HSIDATA );
            // This is the only index in the file marked unique, and it covers the primary column
            // spswebnum.
            tempIndexes[0].IsUnique = true;
            // Table and index both sit in HSIDATA.
            return new Meldanix.Data.TableDefinition("spsweb", tempColumns, tempIndexes, Meldanix.Data.DbSpace.HSIDATA, typeof(spsweb), "dranerel");
        } //initTableDef
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #region snippet_Columns
        /// <summary>
        /// Four handles bound to this class's _tableDef; SPSWEBURL is a VarcharColumn to match its
        /// Varchar definition.
        /// </summary>
        public static class Columns
        {
            #region snippet_Columns_spswebnum
            public static readonly Meldanix.Data.IntegerColumn SPSWEBNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >("spswebnum", _tableDef);
            #endregion snippet_Columns_spswebnum
            #region snippet_Columns_URLHASH
            public static readonly Meldanix.Data.CharColumn URLHASH = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("urlhash", _tableDef);
            #endregion snippet_Columns_URLHASH
            #region snippet_Columns_SPSWEBURL
            public static readonly Meldanix.Data.VarcharColumn SPSWEBURL = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.VarcharColumn >("spsweburl", _tableDef);
            #endregion snippet_Columns_SPSWEBURL
            #region snippet_Columns_Common_FLAGS
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >("flags", _tableDef);
            #endregion snippet_Columns_Common_FLAGS
            #region snippet_Columns_All_Def
            /// <summary>
            /// All four columns, in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { SPSWEBNUM, URLHASH, SPSWEBURL, FLAGS });
            #endregion snippet_Columns_All_Def
        }
        #endregion snippet_Columns

        #region snippet_ColumnNames
        /// <summary>
        /// Constant copies of the four column names; FLAGS here is a separate constant from the
        /// spsschedule one, even though the text is the same.
        /// </summary>
        public static class ColumnNames
        {
            public const string SPSWEBNUM = "spswebnum";
            public const string URLHASH = "urlhash";
            public const string SPSWEBURL = "spsweburl";
            public const string FLAGS = "flags";
        }
        #endregion snippet_ColumnNames
    }
}
