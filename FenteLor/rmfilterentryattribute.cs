/*
 * Maps rows of the rmfilterentryattribute table to a serializable DataObject holding twelve
 * values: nine kept as long and three as string. A static TableDefinition built once by
 * initTableDef lists the columns, with the strings limited to 255, 255 and 100 characters, plus
 * one unique index on the key. Columns derives typed column objects from that definition.
 * InitializeColumns binds each column to its backing field through a mapper callback. Setters
 * route through setFieldIfDifferent with the property name. No key generation happens in the
 * class: the maxnum hook is empty, and the key column is neither identity nor maxnum-keyed.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [SerializableAttribute]
    public sealed class rmfilterentryattribute : DataObject
    {
        /// <summary>
        /// Primary key value. Only the filterentryid setter or the column mapping gives it a value;
        /// nothing in this class derives one.
        /// </summary>
        private long _filterentryid;

        private long _allowduplicates;

        private long _connectorflags;

        /// <summary>
        /// Like defaultvalue and promptstring, this starts at the shared default string constant
        /// rather than null, so a new object carries that value until a setter or the mapper
        /// replaces it.
        /// </summary>
        private string _dataaddress = Common.Default.ONBASE_DEFAULT_STRING;

        private string _defaultvalue = Common.Default.ONBASE_DEFAULT_STRING;

        private long _displaydataset;

        private long _filterid;

        private long _groupingflags;

        private long _rmoperator;

        private string _promptstring = Common.Default.ONBASE_DEFAULT_STRING;

        private long _required;

        private long _sequenceid;

        /// <summary>
        /// Created by the static initializer before Columns can read it. initTableDef must never
        /// reference Columns: doing so would run Columns' initializers while this field is still
        /// null, tying all twelve column objects to a null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Get the columns objects for the rmfilterentryattribute object.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column objects are looked up in the shared definition by the same name string used
            /// in initTableDef; both spellings have to change together.
            /// </summary>
            public static readonly IntegerColumn FILTERENTRYID = DatabaseColumn.Create<IntegerColumn>("filterentryid", _tableDef);

            public static readonly IntegerColumn ALLOWDUPLICATES = DatabaseColumn.Create<IntegerColumn>("allowduplicates", _tableDef);

            public static readonly IntegerColumn CONNECTORFLAGS = DatabaseColumn.Create<IntegerColumn>("connectorflags", _tableDef);

            public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);

            public static readonly CharColumn DEFAULTVALUE = DatabaseColumn.Create<CharColumn>("defaultvalue", _tableDef);

            public static readonly IntegerColumn DISPLAYDATASET = DatabaseColumn.Create<IntegerColumn>("displaydataset", _tableDef);

            public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);

            public static readonly IntegerColumn GROUPINGFLAGS = DatabaseColumn.Create<IntegerColumn>("groupingflags", _tableDef);

            public static readonly IntegerColumn RMOPERATOR = DatabaseColumn.Create<IntegerColumn>("rmoperator", _tableDef);

            public static readonly CharColumn PROMPTSTRING = DatabaseColumn.Create<CharColumn>("promptstring", _tableDef);

            public static readonly IntegerColumn REQUIRED = DatabaseColumn.Create<IntegerColumn>("required", _tableDef);

            /// <summary>
            /// Because static initializers run top to bottom, All, which comes after this field,
            /// receives all twelve column objects already created; any column declared below All
            /// would show up in its array as null.
            /// </summary>
            public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);

            /// <summary>
            /// An AllColumns instance containing all of the column objects for the rmfilterentryattribute object.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FILTERENTRYID, ALLOWDUPLICATES, CONNECTORFLAGS, DATAADDRESS, DEFAULTVALUE, DISPLAYDATASET, FILTERID, GROUPINGFLAGS, RMOPERATOR, PROMPTSTRING, REQUIRED, SEQUENCEID });
        }

        /// <summary>
        /// The actual database column names for the rmfilterentryattribute object.
        /// Useful when dealing with IDataReaders.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Constant copies of the column names, for reading fields from a data reader by name.
            /// They are independent of _tableDef and must be kept in step with initTableDef by
            /// hand.
            /// </summary>
            public const string FILTERENTRYID = "filterentryid";

            public const string ALLOWDUPLICATES = "allowduplicates";

            public const string CONNECTORFLAGS = "connectorflags";

            public const string DATAADDRESS = "dataaddress";

            public const string DEFAULTVALUE = "defaultvalue";

            public const string DISPLAYDATASET = "displaydataset";

            public const string FILTERID = "filterid";

            public const string GROUPINGFLAGS = "groupingflags";

            public const string RMOPERATOR = "rmoperator";

            public const string PROMPTSTRING = "promptstring";

            public const string REQUIRED = "required";

            public const string SEQUENCEID = "sequenceid";
        }

        /// <summary>
        /// Each instance returns the one shared static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// No work is done here: field initializers set the strings to the default constant and
        /// leave all nine long fields at 0.
        /// </summary>
        public rmfilterentryattribute()
        {
        }

        public long filterentryid
        {
            get
            {
                return _filterentryid;
            }

            set
            {
                // Passes the backing field by reference, the incoming value and the property's
                // nameof name to setFieldIfDifferent. Each setter below uses the same call with
                // its own field.
                this.setFieldIfDifferent<long>(ref _filterentryid, value, nameof(filterentryid));
            }
        }

        public long allowduplicates
        {
            get
            {
                return _allowduplicates;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref _allowduplicates, value, nameof(allowduplicates));
            }
        }

        public long connectorflags
        {
            get
            {
                return _connectorflags;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref _connectorflags, value, nameof(connectorflags));
            }
        }

        public string dataaddress
        {
            get
            {
                return _dataaddress;
            }

            set
            {
                this.setFieldIfDifferent<string>(ref _dataaddress, value, nameof(dataaddress));
            }
        }

        public string defaultvalue
        {
            get
            {
                return _defaultvalue;
            }

            set
            {
                // The setter places no limit on length; the column limit of 255 characters is
                // recorded only in initTableDef.
                this.setFieldIfDifferent<string>(ref _defaultvalue, value, nameof(defaultvalue));
            }
        }

        public long displaydataset
        {
            get
            {
                return _displaydataset;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref _displaydataset, value, nameof(displaydataset));
            }
        }

        public long filterid
        {
            get
            {
                return _filterid;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref _filterid, value, nameof(filterid));
            }
        }

        public long groupingflags
        {
            get
            {
                return _groupingflags;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref _groupingflags, value, nameof(groupingflags));
            }
        }

        public long rmoperator
        {
            get
            {
                return _rmoperator;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref _rmoperator, value, nameof(rmoperator));
            }
        }

        public string promptstring
        {
            get
            {
                return _promptstring;
            }

            set
            {
                // promptstring's column is declared with a length of 100, shorter than the other
                // two string columns.
                this.setFieldIfDifferent<string>(ref _promptstring, value, nameof(promptstring));
            }
        }

        public long required
        {
            get
            {
                return _required;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref _required, value, nameof(required));
            }
        }

        public long sequenceid
        {
            get
            {
                return _sequenceid;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref _sequenceid, value, nameof(sequenceid));
            }
        }

        /// <summary>
        /// Stays null until TableName is first read, then holds the cached name.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Database table name for rmfilterentryattribute.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Caches typeof(rmfilterentryattribute).Name. It matches the table name in
                // initTableDef only because the class and the table share that spelling, so
                // renaming the class alone would make the two differ.
                if (_tableName == null)
                {
                    _tableName = typeof(rmfilterentryattribute).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Sets one map action on the builder. The lambda captures this, so every ref targets this
        /// instance's fields, and mapped values bypass the property setters entirely.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Order matches Columns.All and the column array in initTableDef. The mapper
                // receives typed column objects from Columns, not the strings from ColumnNames.
                objectMapper.MapColumn(ref _filterentryid, global::FenteLor.rmfilterentryattribute.Columns.FILTERENTRYID);
                objectMapper.MapColumn(ref _allowduplicates, global::FenteLor.rmfilterentryattribute.Columns.ALLOWDUPLICATES);
                objectMapper.MapColumn(ref _connectorflags, global::FenteLor.rmfilterentryattribute.Columns.CONNECTORFLAGS);
                objectMapper.MapColumn(ref _dataaddress, global::FenteLor.rmfilterentryattribute.Columns.DATAADDRESS);
                objectMapper.MapColumn(ref _defaultvalue, global::FenteLor.rmfilterentryattribute.Columns.DEFAULTVALUE);
                objectMapper.MapColumn(ref _displaydataset, global::FenteLor.rmfilterentryattribute.Columns.DISPLAYDATASET);
                objectMapper.MapColumn(ref _filterid, global::FenteLor.rmfilterentryattribute.Columns.FILTERID);
                objectMapper.MapColumn(ref _groupingflags, global::FenteLor.rmfilterentryattribute.Columns.GROUPINGFLAGS);
                objectMapper.MapColumn(ref _rmoperator, global::FenteLor.rmfilterentryattribute.Columns.RMOPERATOR);
                objectMapper.MapColumn(ref _promptstring, global::FenteLor.rmfilterentryattribute.Columns.PROMPTSTRING);
                objectMapper.MapColumn(ref _required, global::FenteLor.rmfilterentryattribute.Columns.REQUIRED);
                // A new column needs its own MapColumn line here as well as entries in Columns,
                // ColumnNames and initTableDef.
                objectMapper.MapColumn(ref _sequenceid, global::FenteLor.rmfilterentryattribute.Columns.SEQUENCEID);
            });
        }

        /// <summary>
        /// Empty body, so no key is taken from the maxnum source; every column's MaxNumKey is 0 as
        /// well.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Not setting keys from rmmaxnum.
        }

        /// <summary>
        /// Fixed at true for every instance; combined with the empty SetMaxnumKey, this class
        /// generates no key of its own.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Builds twelve column definitions at positions 0 to 11, in the same order as Columns.All,
        /// then one index and the table definition. A thirteenth column, for instance, would need
        /// the array sized to 13 and columns[12] filled.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[12];
            // 
            // filterentryid Column Definition
            // 
            columns[0] = new ColumnDefinition("filterentryid", DataType.Int32);
            // Property holds the backing field's name as an unchecked string literal; renaming
            // _filterentryid without changing it breaks the link between column and field.
            columns[0].Property = "_filterentryid";
            // filterentryid is the only primary column, and no identity or maxnum key is declared
            // for it.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // 
            // allowduplicates Column Definition
            // 
            columns[1] = new ColumnDefinition("allowduplicates", DataType.Int32);
            columns[1].Property = "_allowduplicates";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // 
            // connectorflags Column Definition
            // 
            columns[2] = new ColumnDefinition("connectorflags", DataType.Int32);
            columns[2].Property = "_connectorflags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // 
            // dataaddress Column Definition
            // 
            columns[3] = new ColumnDefinition("dataaddress", DataType.VarChar, 255);
            columns[3].Property = "_dataaddress";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // 
            // defaultvalue Column Definition
            // 
            columns[4] = new ColumnDefinition("defaultvalue", DataType.VarChar, 255);
            // defaultvalue, like dataaddress, is a VarChar of length 255.
            columns[4].Property = "_defaultvalue";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // 
            // displaydataset Column Definition
            // 
            columns[5] = new ColumnDefinition("displaydataset", DataType.Int32);
            columns[5].Property = "_displaydataset";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            // 
            // filterid Column Definition
            // 
            columns[6] = new ColumnDefinition("filterid", DataType.Int32);
            columns[6].Property = "_filterid";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            // 
            // groupingflags Column Definition
            // 
            columns[7] = new ColumnDefinition("groupingflags", DataType.Int32);
            columns[7].Property = "_groupingflags";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            // 
            // rmoperator Column Definition
            // 
            columns[8] = new ColumnDefinition("rmoperator", DataType.Int32);
            columns[8].Property = "_rmoperator";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            // 
            // promptstring Column Definition
            // 
            columns[9] = new ColumnDefinition("promptstring", DataType.VarChar, 100);
            // Length 100, the shortest string column in this table.
            columns[9].Property = "_promptstring";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            // 
            // required Column Definition
            // 
            columns[10] = new ColumnDefinition("required", DataType.Int32);
            // required and allowduplicates are both stored as Int32 columns, like every non-string
            // column here.
            columns[10].Property = "_required";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            // 
            // sequenceid Column Definition
            // 
            columns[11] = new ColumnDefinition("sequenceid", DataType.Int32);
            columns[11].Property = "_sequenceid";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;

            // A single index covering only the key column.
            IndexDefinition[] indexes = new IndexDefinition[1];
            // 
            // Primary Key Definition
            // 
            indexes[0] = new IndexDefinition("rmfilterentryattribute1", new ColumnDefinition[] { columns[0] }, DbSpace.WorkView);
            // Marking the index unique means no two rows may share a filterentryid.
            indexes[0].IsUnique = true;

            // The table and its index are placed in the same DbSpace; typeof binds the definition
            // to this class, and the final string is passed through unchanged.
            return new TableDefinition("rmfilterentryattribute", columns, indexes, DbSpace.WorkView, typeof(rmfilterentryattribute), "dranerel");
        }
    }
}
