/*
 * Maps rows of the rmfilterconstraint table to a serializable DataObject holding nine values:
 * seven kept as long and two as string. A single static TableDefinition, built once by
 * initTableDef, describes the columns and one unique index on the key. The nested Columns class
 * turns that definition into typed column objects. InitializeColumns registers a callback that
 * binds each column to its backing field by reference. Every property setter passes its field to
 * setFieldIfDifferent along with the property's name. Nothing in the class generates the key:
 * SetMaxnumKey is empty, no column is identity and every MaxNumKey is 0.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [SerializableAttribute]
    public sealed class rmfilterconstraint : DataObject
    {
        /// <summary>
        /// Primary key value. Its column is neither identity nor maxnum-keyed, so the only code
        /// here that gives it a value is the filterconstraintid setter or the column mapping.
        /// </summary>
        private long _filterconstraintid;

        /// <summary>
        /// String fields start at the shared default constant rather than null, so a freshly built
        /// object already holds that value before any setter or mapping runs.
        /// </summary>
        private string _attributevalue = Common.Default.ONBASE_DEFAULT_STRING;

        private long _connectorflags;

        private string _dataaddress = Common.Default.ONBASE_DEFAULT_STRING;

        private long _filterid;

        private long _groupingflags;

        private long _rmoperator;

        private long _sequenceid;

        private long _flags;

        /// <summary>
        /// Built by the static initializer before any static member is used. Columns reads this
        /// field, so initTableDef must never refer to Columns: that would start Columns'
        /// initialization while this field is still null, and every column object would be created
        /// against a null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Get the columns objects for the rmfilterconstraint object.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created from the shared definition by name; the string has to
            /// match the name of a ColumnDefinition in initTableDef, so a rename must be made in
            /// both places.
            /// </summary>
            public static readonly IntegerColumn FILTERCONSTRAINTID = DatabaseColumn.Create<IntegerColumn>("filterconstraintid", _tableDef);

            public static readonly CharColumn ATTRIBUTEVALUE = DatabaseColumn.Create<CharColumn>("attributevalue", _tableDef);

            public static readonly IntegerColumn CONNECTORFLAGS = DatabaseColumn.Create<IntegerColumn>("connectorflags", _tableDef);

            public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);

            public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);

            public static readonly IntegerColumn GROUPINGFLAGS = DatabaseColumn.Create<IntegerColumn>("groupingflags", _tableDef);

            public static readonly IntegerColumn RMOPERATOR = DatabaseColumn.Create<IntegerColumn>("rmoperator", _tableDef);

            public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);

            /// <summary>
            /// Static initializers run in textual order, so All, declared below this line, sees all
            /// nine columns already created; a column declared after All would appear in its array
            /// as null.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// An AllColumns instance containing all of the column objects for the rmfilterconstraint object.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FILTERCONSTRAINTID, ATTRIBUTEVALUE, CONNECTORFLAGS, DATAADDRESS, FILTERID, GROUPINGFLAGS, RMOPERATOR, SEQUENCEID, FLAGS });
        }

        /// <summary>
        /// The actual database column names for the rmfilterconstraint object.
        /// Useful when dealing with IDataReaders.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Plain constants repeating the names used in Columns and initTableDef, for looking up
            /// fields in a data reader by name. They are not read from _tableDef, so a renamed
            /// column must also be changed here by hand.
            /// </summary>
            public const string FILTERCONSTRAINTID = "filterconstraintid";

            public const string ATTRIBUTEVALUE = "attributevalue";

            public const string CONNECTORFLAGS = "connectorflags";

            public const string DATAADDRESS = "dataaddress";

            public const string FILTERID = "filterid";

            public const string GROUPINGFLAGS = "groupingflags";

            public const string RMOPERATOR = "rmoperator";

            public const string SEQUENCEID = "sequenceid";

            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Every instance returns the same static definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Empty constructor: the field initializers alone set the starting state, with strings at
        /// the default constant and every long at 0.
        /// </summary>
        public rmfilterconstraint()
        {
        }

        public long filterconstraintid
        {
            get
            {
                return _filterconstraintid;
            }

            set
            {
                // Hands the backing field by reference, the new value and the property name to
                // setFieldIfDifferent; nameof keeps the name in step with a renamed property.
                // Every other setter in the class follows this pattern.
                this.setFieldIfDifferent<long>(ref _filterconstraintid, value, nameof(filterconstraintid));
            }
        }

        public string attributevalue
        {
            get
            {
                return _attributevalue;
            }

            set
            {
                this.setFieldIfDifferent<string>(ref _attributevalue, value, nameof(attributevalue));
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

        public long flags
        {
            get
            {
                return _flags;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        /// Filled on the first read of TableName and reused afterwards.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Database table name for rmfilterconstraint.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The cached value is the class name, which matches the table name passed to
                // TableDefinition in initTableDef only because both are spelled
                // rmfilterconstraint; renaming the class would change TableName but not the
                // definition.
                if (_tableName == null)
                {
                    _tableName = typeof(rmfilterconstraint).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Registers a single map action. The lambda captures this, so each ref points at this
        /// object's own backing fields, and values move between row and field without passing
        /// through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // The calls follow the same order as Columns.All and initTableDef; a new column
                // also needs its own MapColumn line here.
                objectMapper.MapColumn(ref _filterconstraintid, global::FenteLor.rmfilterconstraint.Columns.FILTERCONSTRAINTID);
                objectMapper.MapColumn(ref _attributevalue, global::FenteLor.rmfilterconstraint.Columns.ATTRIBUTEVALUE);
                objectMapper.MapColumn(ref _connectorflags, global::FenteLor.rmfilterconstraint.Columns.CONNECTORFLAGS);
                objectMapper.MapColumn(ref _dataaddress, global::FenteLor.rmfilterconstraint.Columns.DATAADDRESS);
                objectMapper.MapColumn(ref _filterid, global::FenteLor.rmfilterconstraint.Columns.FILTERID);
                objectMapper.MapColumn(ref _groupingflags, global::FenteLor.rmfilterconstraint.Columns.GROUPINGFLAGS);
                objectMapper.MapColumn(ref _rmoperator, global::FenteLor.rmfilterconstraint.Columns.RMOPERATOR);
                objectMapper.MapColumn(ref _sequenceid, global::FenteLor.rmfilterconstraint.Columns.SEQUENCEID);
                objectMapper.MapColumn(ref _flags, global::FenteLor.rmfilterconstraint.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty, so calling it assigns no key; the key column's MaxNumKey of 0 is consistent
        /// with that.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Not setting keys from rmmaxnum.
        }

        /// <summary>
        /// Returns true for every instance; together with the empty SetMaxnumKey, this class itself
        /// produces no key value.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Array positions 0 to 8 follow the order of Columns.All. Adding a tenth column, for
        /// example, means sizing this array to 10, filling columns[9], and adding matching entries
        /// to Columns, Columns.All, ColumnNames and InitializeColumns.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[9];
            // 
            // filterconstraintid Column Definition
            // 
            columns[0] = new ColumnDefinition("filterconstraintid", DataType.Int32);
            // Property names the backing field as a plain string that the compiler does not check,
            // so renaming _filterconstraintid requires updating this literal too.
            columns[0].Property = "_filterconstraintid";
            // Column 0 is the only primary column, and no identity or maxnum source is declared
            // for it.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // 
            // attributevalue Column Definition
            // 
            columns[1] = new ColumnDefinition("attributevalue", DataType.VarChar, 255);
            // attributevalue and dataaddress are the only non-integer columns here, each a VarChar
            // of length 255.
            columns[1].Property = "_attributevalue";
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
            // filterid Column Definition
            // 
            columns[4] = new ColumnDefinition("filterid", DataType.Int32);
            columns[4].Property = "_filterid";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // 
            // groupingflags Column Definition
            // 
            columns[5] = new ColumnDefinition("groupingflags", DataType.Int32);
            columns[5].Property = "_groupingflags";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            // 
            // rmoperator Column Definition
            // 
            columns[6] = new ColumnDefinition("rmoperator", DataType.Int32);
            columns[6].Property = "_rmoperator";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            // 
            // sequenceid Column Definition
            // 
            columns[7] = new ColumnDefinition("sequenceid", DataType.Int32);
            columns[7].Property = "_sequenceid";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            // 
            // flags Column Definition
            // 
            columns[8] = new ColumnDefinition("flags", DataType.Int32);
            columns[8].Property = "_flags";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;

            // One index: the primary key, marked unique on filterconstraintid alone, so no two
            // rows may share that id.
            IndexDefinition[] indexes = new IndexDefinition[1];
            // 
            // Primary Key Definition
            // 
            indexes[0] = new IndexDefinition("rmfilterconstraint1", new ColumnDefinition[] { columns[0] }, DbSpace.WorkView);
            indexes[0].IsUnique = true;

            // The table and its index are given the same DbSpace value; the typeof argument ties
            // the definition to this class, and the trailing string is passed through as written.
            return new TableDefinition("rmfilterconstraint", columns, indexes, DbSpace.WorkView, typeof(rmfilterconstraint), "dranerel");
        }
    }
}
