/*
 * Maps one row of the aitreenode table to an object that holds its nine integer columns in long
 * fields. initTableDef builds the static table definition when the class is first initialized, and
 * the typed handles in Columns bind to that definition. InitializeColumns links each private field
 * to its column. Property setters route changes through setFieldIfDifferent, and SetMaxnumKey
 * fills in the primary key from a legacy key generator only when none has been set.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class aitreenode : Meldanix.Data.DataObject {
        /// <summary>
        /// These are typed column handles built from the same literal names as initTableDef.
        /// Reading _tableDef here forces the outer class's static initializer to run first, so the
        /// definition already exists when the handles are created.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn AITREENODENUM = DatabaseColumn.Create<IntegerColumn>("aitreenodenum", _tableDef);
            public static readonly IntegerColumn AITREENUM = DatabaseColumn.Create<IntegerColumn>("aitreenum", _tableDef);
            public static readonly IntegerColumn PARENTNODENUM = DatabaseColumn.Create<IntegerColumn>("parentnodenum", _tableDef);
            public static readonly IntegerColumn NODEINDEX = DatabaseColumn.Create<IntegerColumn>("nodeindex", _tableDef);
            public static readonly IntegerColumn TOTALWEIGHT = DatabaseColumn.Create<IntegerColumn>("totalweight", _tableDef);
            public static readonly IntegerColumn TESTFEATURENUM = DatabaseColumn.Create<IntegerColumn>("testfeaturenum", _tableDef);
            public static readonly IntegerColumn TESTFEATUREVALUE = DatabaseColumn.Create<IntegerColumn>("testfeaturevalue", _tableDef);
            public static readonly IntegerColumn OTHERWEIGHT = DatabaseColumn.Create<IntegerColumn>("otherweight", _tableDef);
            public static readonly IntegerColumn OUTPUTVALUE = DatabaseColumn.Create<IntegerColumn>("outputvalue", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as the column definitions and the map
            /// action, so keep those three orders aligned when adding a column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AITREENODENUM, AITREENUM, PARENTNODENUM, NODEINDEX, TOTALWEIGHT, TESTFEATURENUM, TESTFEATUREVALUE, OTHERWEIGHT, OUTPUTVALUE });
        }

        /// <summary>
        /// These constants repeat the column names for places that need a compile-time constant.
        /// They are not derived from Columns, so a rename must be made here, in Columns and in
        /// initTableDef.
        /// </summary>
        public static class ColumnNames {
            public const string AITREENODENUM = "aitreenodenum";
            public const string AITREENUM = "aitreenum";
            public const string PARENTNODENUM = "parentnodenum";
            public const string NODEINDEX = "nodeindex";
            public const string TOTALWEIGHT = "totalweight";
            public const string TESTFEATURENUM = "testfeaturenum";
            public const string TESTFEATUREVALUE = "testfeaturevalue";
            public const string OTHERWEIGHT = "otherweight";
            public const string OUTPUTVALUE = "outputvalue";
        }


        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The fields are longs even though their columns are declared DataType.Integer. Each
        /// field's name must equal the Property string of its ColumnDefinition.
        /// </summary>
        private long _aitreenodenum;
        private long _aitreenum;
        private long _parentnodenum;
        private long _nodeindex;
        private long _totalweight;
        private long _testfeaturenum;
        private long _testfeaturevalue;
        private long _otherweight;
        private long _outputvalue;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long aitreenodenum {
            get { return _aitreenodenum; }
            // This setter, like every one below, goes through setFieldIfDifferent with the
            // property's name instead of assigning the field. Writing the field directly would
            // bypass that base method.
            set { setFieldIfDifferent(ref _aitreenodenum, value, nameof(aitreenodenum)); }
        }

        public long aitreenum {
            get { return _aitreenum; }
            set { setFieldIfDifferent(ref _aitreenum, value, nameof(aitreenum)); }
        }

        public long parentnodenum {
            get { return _parentnodenum; }
            set { setFieldIfDifferent(ref _parentnodenum, value, nameof(parentnodenum)); }
        }

        public long nodeindex {
            get { return _nodeindex; }
            set { setFieldIfDifferent(ref _nodeindex, value, nameof(nodeindex)); }
        }

        public long totalweight {
            get { return _totalweight; }
            set { setFieldIfDifferent(ref _totalweight, value, nameof(totalweight)); }
        }

        public long testfeaturenum {
            get { return _testfeaturenum; }
            set { setFieldIfDifferent(ref _testfeaturenum, value, nameof(testfeaturenum)); }
        }

        public long testfeaturevalue {
            get { return _testfeaturevalue; }
            set { setFieldIfDifferent(ref _testfeaturevalue, value, nameof(testfeaturevalue)); }
        }

        public long otherweight {
            get { return _otherweight; }
            set { setFieldIfDifferent(ref _otherweight, value, nameof(otherweight)); }
        }

        public long outputvalue {
            get { return _outputvalue; }
            set { setFieldIfDifferent(ref _outputvalue, value, nameof(outputvalue)); }
        }

        public static string TableName {
            // The value is built lazily from the type name, and it equals the literal table name
            // in initTableDef only because the class has the same name. Renaming the class would
            // change this value but not the table.
            get { return _tableName ?? (_tableName = typeof(aitreenode).Name); }
        }

        /// <summary>
        /// The map action passes each private field by reference so the mapper works on the field
        /// itself. A field left out here has no binding to its column through this action.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _aitreenodenum, Columns.AITREENODENUM);
                objectMapper.MapColumn(ref _aitreenum, Columns.AITREENUM);
                objectMapper.MapColumn(ref _parentnodenum, Columns.PARENTNODENUM);
                objectMapper.MapColumn(ref _nodeindex, Columns.NODEINDEX);
                objectMapper.MapColumn(ref _totalweight, Columns.TOTALWEIGHT);
                objectMapper.MapColumn(ref _testfeaturenum, Columns.TESTFEATURENUM);
                objectMapper.MapColumn(ref _testfeaturevalue, Columns.TESTFEATUREVALUE);
                objectMapper.MapColumn(ref _otherweight, Columns.OTHERWEIGHT);
                objectMapper.MapColumn(ref _outputvalue, Columns.OUTPUTVALUE);
            });
        }

        /// <summary>
        /// A key is generated only while aitreenodenum is still 0. A new node with 0 receives the
        /// next legacy AITreeNodeNum key for dataSourceName, while a node already holding 37 keeps
        /// 37, so a second call does not replace the first key.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName ) {
            // aitreenodenum
            if ( aitreenodenum == 0 ) {
                this.aitreenodenum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.AITreeNodeNum );
            }
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// This runs once from the _tableDef initializer and must not read Columns. Columns reads
        /// _tableDef, which is still null at that point, so its handles would be created without a
        /// definition.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[] {
new ColumnDefinition( "aitreenodenum", DataType.Integer )
{ Property = "_aitreenodenum", IsPrimary=true, IsIdentity=false, MaxNumKey=582 },
new ColumnDefinition( "aitreenum", DataType.Integer )
{ Property = "_aitreenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "parentnodenum", DataType.Integer )
{ Property = "_parentnodenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "nodeindex", DataType.Integer )
{ Property = "_nodeindex", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "totalweight", DataType.Integer )
{ Property = "_totalweight", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "testfeaturenum", DataType.Integer )
{ Property = "_testfeaturenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "testfeaturevalue", DataType.Integer )
{ Property = "_testfeaturevalue", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "otherweight", DataType.Integer )
{ Property = "_otherweight", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "outputvalue", DataType.Integer )
{ Property = "_outputvalue", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
            };
            // Indexes refer to columns by array position. columns[0] is aitreenodenum, which gets
            // a unique index, and columns[1] is aitreenum, which gets a non-unique one. Reordering
            // the column array would silently retarget both.
            IndexDefinition[] indexes = new IndexDefinition[] {
new IndexDefinition( "aitreenode1", new ColumnDefinition[] { columns[0]}, DbSpace.Default )
{ IsUnique=true },
new IndexDefinition( "aitreenode2", new ColumnDefinition[] { columns[1]}, DbSpace.Default ),
            };
            // The table is created under the "dranerel" owner in the default space, and this class is
            // registered as its row type.
            return new TableDefinition( "aitreenode", columns, indexes, DbSpace.Default, typeof(aitreenode), "dranerel" );
        }
    }
}
