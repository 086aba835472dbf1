/*
 * Maps one row of the bpmnprocessxapprover table, which has five long columns, onto a DataObject.
 * Properties read the private fields and write through setFieldIfDifferent. InitializeColumns
 * passes each field by reference to the mapper along with its column object from Columns, and
 * initTableDef builds the shared table definition once per type. Its single index covers
 * processnum alone and, unlike the indexes of the other two tables, is not set unique.
 */
using System;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Logging;

namespace FenteLor
{
    [Serializable()]
    public sealed class bpmnprocessxapprover : DataObject
    {
        /// <summary>
        /// The only indexed column; versionnum, usernum, usernumtype and flags are outside
        /// bpmnprocessxapprover1.
        /// </summary>
        private long _processnum;
        private long _versionnum;
        private long _usernum;
        /// <summary>
        /// Stored next to usernum as a separate Integer column; nothing in this class restricts its
        /// values or links them to usernum.
        /// </summary>
        private long _usernumtype;
        private long _flags;

        /// <summary>
        /// Built once by the static initializer and shared by every instance and by the Columns
        /// objects. Reading this static field first runs the type's static initialization, so those
        /// objects see the finished definition.
        /// </summary>
        [NonSerialized()] private static TableDefinition _tableDef = initTableDef();
        /// <inheritdoc/>
        protected internal override TableDefinition GetTableDefinition()
        { return _tableDef; }

        public long processnum
        {
            get { return this._processnum; }
            // The name string must equal ColumnNames.PROCESSNUM and the name in initTableDef; the
            // three are separate literals, so a rename means editing all of them. Every other
            // setter follows the same rule.
            set { setFieldIfDifferent(ref this._processnum, value, "processnum"); }
        }

        public long versionnum
        {
            get { return this._versionnum; }
            set { setFieldIfDifferent(ref this._versionnum, value, "versionnum"); }
        }

        public long usernum
        {
            get { return this._usernum; }
            set { setFieldIfDifferent(ref this._usernum, value, "usernum"); }
        }

        public long usernumtype
        {
            get { return this._usernumtype; }
            set { setFieldIfDifferent(ref this._usernumtype, value, "usernumtype"); }
        }

        public long flags
        {
            get { return this._flags; }
            set { setFieldIfDifferent(ref this._flags, value, "flags"); }
        }

        static string _tableName;

        public static string TableName
        {
            get
            {
                // Computed on first read and cached; typeof(bpmnprocessxapprover).Name gives
                // "bpmnprocessxapprover", the same text passed as the table name in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(bpmnprocessxapprover).Name;
                }

                return _tableName;
            }
        }

        /// <inheritdoc/>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Five MapColumn calls in the same order as cols_l and Columns.All. The ref argument
            // lets the mapper read a field or store a loaded value in it without going through the
            // property setter.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._processnum, Columns.PROCESSNUM);
                objectMapper.MapColumn(ref this._versionnum, Columns.VERSIONNUM);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._usernumtype, Columns.USERNUMTYPE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <inheritdoc/>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Constant column names matching the setter literals and initTableDef; Columns creates its
        /// objects from them.
        /// </summary>
        public static class ColumnNames
        {
            public const string PROCESSNUM = "processnum";
            public const string VERSIONNUM = "versionnum";
            public const string USERNUM = "usernum";
            public const string USERNUMTYPE = "usernumtype";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Container for database column definitions
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets a column object that represents processnum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCESSNUM, _tableDef);

            /// <summary>
            /// Gets a column object that represents versionnum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn VERSIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VERSIONNUM, _tableDef);
            /// <summary>
            /// Gets a column object that represents usernum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            /// <summary>
            /// Gets a column object that represents usernumtype
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn USERNUMTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUMTYPE, _tableDef);
            /// <summary>
            /// Gets a column object that represents flags
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// Gets a column object to represent all columns
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PROCESSNUM, VERSIONNUM, USERNUM, USERNUMTYPE, FLAGS });
        }

        internal static TableDefinition initTableDef()
        {
            // Size 5 must equal the number of columns filled below, indices 0 to 4; an unfilled
            // slot would stay null.
            ColumnDefinition[] cols_l = new ColumnDefinition[5];

            cols_l[0] = new ColumnDefinition("processnum", DataType.Integer);
            // Property names the private field as text and must match its declaration exactly,
            // since the compiler does not check it.
            cols_l[0].Property = "_processnum";
            cols_l[0].IsPrimary = false;
            cols_l[0].IsIdentity = false;
            // All five columns repeat these settings: not primary, not identity, MaxNumKey 0.
            cols_l[0].MaxNumKey = 0;

            cols_l[1] = new ColumnDefinition("versionnum", DataType.Integer);
            cols_l[1].Property = "_versionnum";
            cols_l[1].IsPrimary = false;
            cols_l[1].IsIdentity = false;
            cols_l[1].MaxNumKey = 0;

            cols_l[2] = new ColumnDefinition("usernum", DataType.Integer);
            cols_l[2].Property = "_usernum";
            cols_l[2].IsPrimary = false;
            cols_l[2].IsIdentity = false;
            cols_l[2].MaxNumKey = 0;

            cols_l[3] = new ColumnDefinition("usernumtype", DataType.Integer);
            cols_l[3].Property = "_usernumtype";
            cols_l[3].IsPrimary = false;
            cols_l[3].IsIdentity = false;
            cols_l[3].MaxNumKey = 0;

            cols_l[4] = new ColumnDefinition("flags", DataType.Integer);
            cols_l[4].Property = "_flags";
            cols_l[4].IsPrimary = false;
            cols_l[4].IsIdentity = false;
            cols_l[4].MaxNumKey = 0;

            IndexDefinition[] inds_l = new IndexDefinition[1];
            // Covers only cols_l[0]. IsUnique is left at the IndexDefinition default instead of
            // being set to true, as it is in bpmnprocessvariable1 and bpmnprocessversion1.
            inds_l[0] = new IndexDefinition("bpmnprocessxapprover1", new ColumnDefinition[] { cols_l[0] }, DbSpace.Indexes);

            // The table name literal and typeof(bpmnprocessxapprover) tie this definition to the
            // class; DbSpace.Indexes is given for both the table and its index.
            return new TableDefinition("bpmnprocessxapprover", cols_l, inds_l, DbSpace.Indexes, typeof(bpmnprocessxapprover), "dranerel");

        }
    }
}
