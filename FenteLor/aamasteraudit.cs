/*
 * Maps one row of the aamasteraudit table onto a DataObject. Six properties wrap private backing
 * fields. InitializeColumns binds each field by reference to a typed column from Columns, and
 * initTableDef describes the same six columns with their key and indexes. The static table
 * definition is built once, when the type is first initialized, and the Columns class reads it
 * when its own static fields are created. A new object starts with masterauditnum at zero, which
 * is the case in which SetMaxnumKey assigns a generated key.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class aamasteraudit : DataObject
     {
        /// <summary>
        /// Returns the shared static definition, so every instance reports the same table layout
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key; it stays zero until it is assigned or SetMaxnumKey generates one. Each
        /// setter passes its backing field by reference, with the column name, to
        /// setFieldIfDifferent, and that name matches the literal used in Columns and initTableDef.
        /// </summary>
        public long masterauditnum {
            get { return this._masterauditnum; } 
            set { base.setFieldIfDifferent(ref this._masterauditnum, value, "masterauditnum"); }
        }

        public DateTime logdate {
            get { return this._logdate; } 
            set { base.setFieldIfDifferent(ref this._logdate, value, "logdate"); }
        }

        public long logoperationid {
            get { return this._logoperationid; } 
            set { base.setFieldIfDifferent(ref this._logoperationid, value, "logoperationid"); }
        }

        public long usernum {
            get { return this._usernum; } 
            set { base.setFieldIfDifferent(ref this._usernum, value, "usernum"); }
        }

        public long audittablenum {
            get { return this._audittablenum; } 
            set { base.setFieldIfDifferent(ref this._audittablenum, value, "audittablenum"); }
        }

        public long flags {
            get { return this._flags; } 
            set { base.setFieldIfDifferent(ref this._flags, value, "flags"); }
        }

            /// <summary>
            /// These backing fields are the ref targets in InitializeColumns; _logdate is declared
            /// further down with the same role.
            /// </summary>
            private long _masterauditnum;
            private long _logoperationid;
            private long _usernum;
            private long _audittablenum;
            private long _flags;

        private static string _tableName;
        /// <summary>
        /// Computed on first read and then cached; it yields the type name, which is the same text
        /// as the table name passed to TableDefinition.
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = typeof(aamasteraudit).Name);


        public static class Columns
        {
            public static readonly IntegerColumn MASTERAUDITNUM = DatabaseColumn.Create<IntegerColumn>("masterauditnum", _tableDef);
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
            public static readonly IntegerColumn LOGOPERATIONID = DatabaseColumn.Create<IntegerColumn>("logoperationid", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn AUDITTABLENUM = DatabaseColumn.Create<IntegerColumn>("audittablenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the six columns in the same order as initTableDef, so a new column belongs
            /// here as well.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MASTERAUDITNUM, LOGDATE, LOGOPERATIONID, USERNUM, AUDITTABLENUM, FLAGS });
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives each field by ref, so it reaches the instance's storage directly
            // instead of going through the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._masterauditnum, Columns.MASTERAUDITNUM);
                objectMapper.MapColumn(ref this._logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref this._logoperationid, Columns.LOGOPERATIONID);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._audittablenum, Columns.AUDITTABLENUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the literals written out in the setters, Columns and
            /// initTableDef, so a renamed column has to be changed in each of those places.
            /// </summary>
            public const string MASTERAUDITNUM = "masterauditnum";
            public const string LOGDATE = "logdate";
            public const string LOGOPERATIONID = "logoperationid";
            public const string USERNUM = "usernum";
            public const string AUDITTABLENUM = "audittablenum";
            public const string FLAGS = "flags";
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so a key assigned before this call is kept. For
            // example, masterauditnum 500 stays 500, while a fresh object (0) receives
            // GenerateLegacyKey's value for LegacyKeys.MasterAuditNum.
            if (masterauditnum == 0L)
            {
                masterauditnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MasterAuditNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        internal static TableDefinition initTableDef()
                {
                    // Property holds the backing field's name as plain text, so renaming a field
                    // needs a matching edit here; the primary column is the only one with a
                    // nonzero MaxNumKey.
                    var columnDefinitions = new[]
                    {
			            new ColumnDefinition("masterauditnum", DataType.Integer)
			            {
				            Property = "_masterauditnum",
				            IsPrimary = true,
				            IsIdentity = false,
                            MaxNumKey = 1313
			            },
			            new ColumnDefinition("logdate", DataType.DateTime)
			            {
				            Property = "_logdate",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("logoperationid", DataType.Integer)
			            {
				            Property = "_logoperationid",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("usernum", DataType.Integer)
			            {
				            Property = "_usernum",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("audittablenum", DataType.Integer)
			            {
				            Property = "_audittablenum",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("flags", DataType.Integer)
			            {
				            Property = "_flags",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
                    };
                    // Indexes pick columns by position in columnDefinitions: 0 is masterauditnum,
                    // 1 is logdate, 3 is usernum and 4 is audittablenum. aamasteraudit1 is unique
                    // on the key, and the other two pair logdate with usernum and audittablenum in
                    // opposite orders, so reordering the column array changes what they index.
                    var indexDefinitions = new[]
                    {
                        new IndexDefinition("aamasteraudit1", new[] { columnDefinitions[0] }, DbSpace.Default){ IsUnique = true },
                        new IndexDefinition("aamasteraudit2", new[] { columnDefinitions[1], columnDefinitions[3], columnDefinitions[4] }, DbSpace.Default),
                        new IndexDefinition("aamasteraudit3", new[] { columnDefinitions[1], columnDefinitions[4], columnDefinitions[3] }, DbSpace.Default)
                    };

                    return new TableDefinition("aamasteraudit", columnDefinitions, indexDefinitions, DbSpace.Default, typeof (aamasteraudit), "dranerel");
                }

        /// <summary>
        /// The long fields keep their zero default, which leaves masterauditnum ready for
        /// SetMaxnumKey.
        /// </summary>
        public aamasteraudit()
        {
            // Initialize all Non-Nullable and default values
            this._logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        }

        // Static declaration of table definition to allow setting column references in columns class
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        private DateTime _logdate;
    }
}
