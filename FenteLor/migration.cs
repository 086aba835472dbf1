/*
 * Maps rows of the migration table, one per migrationname, recording a description, the database
 * user, a DateTimeOffset and a completed-step count. The DoNotCreateTable attribute marks the
 * table as created elsewhere, yet the class still supplies a full TableDefinition through
 * initTableDef. That lets Columns, InitializeColumns and the property setters work exactly as they
 * do for the other data objects. Two indexes are declared, both leading with migrationname.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// The attribute's message says the database creation utility makes this table, so the column
    /// names, types and lengths here need to agree with what that utility creates.
    /// </summary>
    [DoNotCreateTable("The migration table is created in the database creation utility")]
    [Serializable]
    public sealed class migration : DataObject
    {
        public migration() : base()
        {
        }

        string _migrationname = Common.Default.ONBASE_DEFAULT_STRING;
        string _migrationdescription = Common.Default.ONBASE_DEFAULT_STRING;
        string _databaseuser = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The explicit cast converts the default DateTime to a DateTimeOffset. The resulting
        /// offset depends on the DateTime's Kind: it is zero for UTC and otherwise the machine's
        /// local time-zone offset.
        /// </summary>
        DateTimeOffset _migrationdate = (DateTimeOffset)Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Starts at 0 by language default.
        /// </summary>
        long _stepcompleted;

        /// <summary>
        /// This method returns the TableDefinition for this DataObject
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Sole primary-key column, stored as Char of length 255.
        /// </summary>
        public string migrationname
        {
            get
            {
                return _migrationname;
            }
            set
            {
                setFieldIfDifferent(ref _migrationname, value, nameof(migrationname));
            }
        }

        public string migrationdescription
        {
            get
            {
                return _migrationdescription;
            }
            set
            {
                setFieldIfDifferent(ref _migrationdescription, value, nameof(migrationdescription));
            }
        }

        public string databaseuser
        {
            get
            {
                return _databaseuser;
            }
            set
            {
                setFieldIfDifferent(ref _databaseuser, value, nameof(databaseuser));
            }
        }

        /// <summary>
        /// The offset is kept with the value. The field maps to a DateTimeOffsetColumn and
        /// DataType.Datetimeoffset, not to the plain DateTime types used by micrparsedqueue.
        /// </summary>
        public DateTimeOffset migrationdate
        {
            get
            {
                return _migrationdate;
            }
            set
            {
                setFieldIfDifferent(ref _migrationdate, value, nameof(migrationdate));
            }
        }

        public long stepcompleted
        {
            get
            {
                return _stepcompleted;
            }
            set
            {
                setFieldIfDifferent(ref _stepcompleted, value, nameof(stepcompleted));
            }
        }

        /// <summary>
        /// Yields "migration", the same text passed as the table name in initTableDef.
        /// </summary>
        static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(migration).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Built once at type initialization and shared by GetTableDefinition and every Columns
        /// entry.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly CharColumn MIGRATIONNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.MIGRATIONNAME, _tableDef);
            public static readonly CharColumn MIGRATIONDESCRIPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.MIGRATIONDESCRIPTION, _tableDef);
            public static readonly CharColumn DATABASEUSER = DatabaseColumn.Create<CharColumn>(ColumnNames.DATABASEUSER, _tableDef);
            public static readonly DateTimeOffsetColumn MIGRATIONDATE = DatabaseColumn.Create<DateTimeOffsetColumn>(ColumnNames.MIGRATIONDATE, _tableDef);
            public static readonly IntegerColumn STEPCOMPLETED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STEPCOMPLETED, _tableDef);

            /// <summary>
            /// Must stay below the five fields it lists, since static initializers run in textual
            /// order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { MIGRATIONNAME, MIGRATIONDESCRIPTION, DATABASEUSER, MIGRATIONDATE, STEPCOMPLETED });
        };

        public static class ColumnNames
        {
            public const string MIGRATIONNAME = "migrationname";
            public const string MIGRATIONDESCRIPTION = "migrationdescription";
            public const string DATABASEUSER = "databaseuser";
            public const string MIGRATIONDATE = "migrationdate";
            public const string STEPCOMPLETED = "stepcompleted";
        };

        /// <summary>
        /// this method maps the database table columns to the data object variables
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each field to its column in declaration order; migrationdate pairs a
            // DateTimeOffset field with a DateTimeOffsetColumn.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _migrationname, Columns.MIGRATIONNAME);
                objectMapper.MapColumn(ref _migrationdescription, Columns.MIGRATIONDESCRIPTION);
                objectMapper.MapColumn(ref _databaseuser, Columns.DATABASEUSER);
                objectMapper.MapColumn(ref _migrationdate, Columns.MIGRATIONDATE);
                objectMapper.MapColumn(ref _stepcompleted, Columns.STEPCOMPLETED);
            });
        }


        /// <summary>
        /// Empty because every column has MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //No MaxNum columns on this table.
        }

        /// <summary>
        /// Returns false; migrationname is a supplied key, not an identity column.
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
            // Char lengths are 255 for the name, 1000 for the description and 150 for the user. A
            // value longer than its length will not fit the column.
            ColumnDefinition[] colDefs = new ColumnDefinition[5] {
                    new ColumnDefinition(ColumnNames.MIGRATIONNAME, DataType.Char, 255)
                    { Property = "_migrationname", IsPrimary = true, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.MIGRATIONDESCRIPTION, DataType.Char, 1000)
                    { Property = "_migrationdescription", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.DATABASEUSER, DataType.Char, 150)
                    { Property = "_databaseuser", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.MIGRATIONDATE, DataType.Datetimeoffset)
                    { Property = "_migrationdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.STEPCOMPLETED, DataType.Integer)
                    { Property = "_stepcompleted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, }, };

            // migration1 is unique on migrationname alone, so a second row with the same name is
            // refused. migration2 covers migrationname plus stepcompleted. Both pick their columns
            // by array position, colDefs[0] and colDefs[4], so reordering colDefs would change
            // which columns are indexed.
            IndexDefinition[] indexDefs = new IndexDefinition[2] {
                    new IndexDefinition("migration1", new ColumnDefinition[] { colDefs[0], }, DbSpace.SYS_ONBASE_USER){IsUnique = true, }, 
                    new IndexDefinition("migration2", new ColumnDefinition[] { colDefs[0], colDefs[4], }, DbSpace.SYS_ONBASE_USER), };

            // The table goes in DbSpace.SYS_ONBASE_USER, the same space used by both of its
            // indexes.
            return new TableDefinition("migration", colDefs, indexDefs, DbSpace.SYS_ONBASE_USER, typeof(migration), "dranerel");
        }

    } //end class migration
} //end namespace
