/*
 * Maps one row of rcmflwactconstraints, five integer columns and two text columns of up to 255
 * characters, onto a Meldanix.Data object. initTableDef builds the static table definition once
 * for the type, and the Columns fields and GetTableDefinition share that instance.
 * InitializeColumns binds the seven backing fields by reference to their columns in the order of
 * Columns.All, while the public setters send changes through setFieldIfDifferent. The definition
 * marks no column primary, gives none a MaxNumKey and declares no index, so SetMaxnumKey has
 * nothing to assign.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// ONBASE_DB_DICTIONARY - rcmflwactconstraints
    /// </summary>
    [Serializable]
    public sealed class rcmflwactconstraints : DataObject
    {
        /// <summary>
        /// Built against _tableDef, so reading any field here first runs the outer class's static
        /// initializer, which calls initTableDef.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// RCMWORKLISTNUM and RCMFOLLOWUPACTNUM carry the same column names as two columns of
            /// rcmfollowupactivity, whose rcmfollowupactnum is that table's primary key.
            /// </summary>
            public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMWORKLISTNUM, _tableDef);
            public static readonly IntegerColumn RCMFOLLOWUPACTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMFOLLOWUPACTNUM, _tableDef);
            public static readonly IntegerColumn RCMCONSTRAINTDATATYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMCONSTRAINTDATATYPE, _tableDef);
            public static readonly IntegerColumn LOGICOPERATOR = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LOGICOPERATOR, _tableDef);
            public static readonly IntegerColumn BINARYOPERATOR = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BINARYOPERATOR, _tableDef);
            /// <summary>
            /// VALUE and CONSTRAINTID are the only CharColumn entries, matching the two
            /// DataType.Char columns in initTableDef; the other five are integers.
            /// </summary>
            public static readonly CharColumn VALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.VALUE, _tableDef);
            public static readonly CharColumn CONSTRAINTID = DatabaseColumn.Create<CharColumn>(ColumnNames.CONSTRAINTID, _tableDef);
            /// <summary>
            /// All keeps the same column order as initTableDef and the map action in
            /// InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RCMWORKLISTNUM, RCMFOLLOWUPACTNUM, RCMCONSTRAINTDATATYPE, LOGICOPERATOR, BINARYOPERATOR, VALUE, CONSTRAINTID });
            
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Each constant equals the name passed to the matching ColumnDefinition in
            /// initTableDef.
            /// </summary>
            public const string RCMWORKLISTNUM = "rcmworklistnum";
            public const string RCMFOLLOWUPACTNUM = "rcmfollowupactnum";
            public const string RCMCONSTRAINTDATATYPE = "rcmconstraintdatatype";
            public const string LOGICOPERATOR = "logicoperator";
            public const string BINARYOPERATOR = "binaryoperator";
            public const string VALUE = "value";
            public const string CONSTRAINTID = "constraintid";
            
        }


        /// <summary>
        /// The definition of the table in the database.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Every instance returns the one static definition, so nothing per object can change the
        /// table layout.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Access the 'rcmworklistnum' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long rcmworklistnum
        {
            get
            {
                return _rcmworklistnum;
            }
            set
            {
                // The integer setters all follow this pattern: the new value and the column name
                // go to the base helper instead of being written to the field.
                setFieldIfDifferent(ref _rcmworklistnum, value, "rcmworklistnum");
            }
        }
        private long _rcmworklistnum;

        /// <summary>
        /// Access the 'rcmfollowupactnum' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long rcmfollowupactnum
        {
            get
            {
                return _rcmfollowupactnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmfollowupactnum, value, "rcmfollowupactnum");
            }
        }
        private long _rcmfollowupactnum;

        /// <summary>
        /// Access the 'rcmconstraintdatatype' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long rcmconstraintdatatype
        {
            get
            {
                return _rcmconstraintdatatype;
            }
            set
            {
                setFieldIfDifferent(ref _rcmconstraintdatatype, value, "rcmconstraintdatatype");
            }
        }
        private long _rcmconstraintdatatype;

        /// <summary>
        /// Access the 'logicoperator' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long logicoperator
        {
            get
            {
                return _logicoperator;
            }
            set
            {
                setFieldIfDifferent(ref _logicoperator, value, "logicoperator");
            }
        }
        private long _logicoperator;

        /// <summary>
        /// Access the 'binaryoperator' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long binaryoperator
        {
            get
            {
                return _binaryoperator;
            }
            set
            {
                setFieldIfDifferent(ref _binaryoperator, value, "binaryoperator");
            }
        }
        private long _binaryoperator;

        /// <summary>
        /// Access the 'value' column value.
        /// </summary>
        /// <value>
        /// This property is a String.  Type.
        /// </value>
        public string value
        {
            get
            {
                return _value;
            }
            set
            {
                // Here the bare value is the setter's implicit parameter, not this property, and
                // the quoted "value" is the column name.
                setFieldIfDifferent(ref _value, value, "value");
            }
        }
        /// <summary>
        /// The string fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a
        /// new object already holds that string before any assignment or mapping.
        /// </summary>
        private string _value = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Access the 'constraintid' column value.
        /// </summary>
        /// <value>
        /// This property is a String.  Type.
        /// </value>
        public string constraintid
        {
            get
            {
                return _constraintid;
            }
            set
            {
                setFieldIfDifferent(ref _constraintid, value, "constraintid");
            }
        }
        /// <summary>
        /// Starts at the same default as _value until a setter or the mapper writes it.
        /// </summary>
        private string _constraintid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Get the table name associated with this  Data Object.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Filled on first read from the type name, which matches the table name given to
                // TableDefinition in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmflwactconstraints).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName;


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and gives the mapper each field by reference, so
            // loaded values reach the fields without going through the setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
                            {
                                objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
                                objectMapper.MapColumn(ref _rcmfollowupactnum, Columns.RCMFOLLOWUPACTNUM);
                                objectMapper.MapColumn(ref _rcmconstraintdatatype, Columns.RCMCONSTRAINTDATATYPE);
                                objectMapper.MapColumn(ref _logicoperator, Columns.LOGICOPERATOR);
                                objectMapper.MapColumn(ref _binaryoperator, Columns.BINARYOPERATOR);
                                objectMapper.MapColumn(ref _value, Columns.VALUE);
                                objectMapper.MapColumn(ref _constraintid, Columns.CONSTRAINTID);
                            });
        }

        /// <summary>
        /// With no primary column and every MaxNumKey at 0, this table has no key for the method to
        /// fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        /// <summary>
        /// Always false here, as in the other row classes of this namespace.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Seven columns in the same order as Columns.All; the two Char columns carry a length
            // of 255, the integer columns none.
            ColumnDefinition[] columns = {
                new ColumnDefinition("rcmworklistnum", DataType.Integer)
                    {
                        // Property names the private backing field, with its underscore, not the
                        // public property.
                        Property = "_rcmworklistnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("rcmfollowupactnum", DataType.Integer)
                    {
                        Property = "_rcmfollowupactnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("rcmconstraintdatatype", DataType.Integer)
                    {
                        Property = "_rcmconstraintdatatype",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("logicoperator", DataType.Integer)
                    {
                        Property = "_logicoperator",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("binaryoperator", DataType.Integer)
                    {
                        Property = "_binaryoperator",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("value", DataType.Char, 255)
                    {
                        Property = "_value",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("constraintid", DataType.Char, 255)
                    {
                        Property = "_constraintid",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
            };

            // No index is declared, so no column or combination, including the worklist and
            // follow-up activity numbers, is marked unique or indexed by this definition.
            IndexDefinition[] indexes = {
            };

            // The table goes in the Dranerel space under the "dranerel" owner, as the other tables here do.
            return new TableDefinition("rcmflwactconstraints", columns, indexes, DbSpace.Dranerel, typeof(rcmflwactconstraints), "dranerel");
        }
    }
}
