/*
 * Maps rows of the wdprocessuser table: a user number that is the primary column and a numeric
 * flags value. Setters pass changes to the base DataObject with their column name, and
 * InitializeColumns gives the mapper direct access to both fields. initTableDef builds the shared
 * definition from which the Columns objects are made.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class wdprocessuser : Meldanix.Data.DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The primary column. Because SetMaxnumKey generates nothing, it holds whatever the caller
        /// assigns, or 0 if it is never set.
        /// </summary>
        private long _usernum;

        public long usernum
        {
            set {base.setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);}
            get {return _usernum;}
        }

        /// <summary>
        /// Stored as a single integer; this class puts no meaning or range on its value.
        /// </summary>
        private long _flags;

        public long flags
        {
            set {base.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);}
            get {return _flags;}
        }

        private static string _tableName = null;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(wdprocessuser).Name;
                }
                return _tableName;
            }
        }

        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// These are made from _tableDef, so the outer static setup runs first; initTableDef must
        /// not touch Columns.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, FLAGS });
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// No key is generated here; usernum has MaxNumKey 0 and keeps whatever value the caller
        /// set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
                          			new ColumnDefinition(ColumnNames.USERNUM,
                            Meldanix.Data.DataType.Integer)
                        	{
                            Property = "_usernum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                          			new ColumnDefinition(ColumnNames.FLAGS,
                            Meldanix.Data.DataType.Integer)
                        	{
                            Property = "_flags",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                        };
            // Left empty, so the table declares no indexes; only the primary flag on usernum is
            // set.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] {
                        };
            // The table, named "wdprocessuser", is placed in DbSpace8.
            return new TableDefinition(TableName,
                            columnDefinitions, indexDefinitions,	Meldanix.Data.DbSpace.DbSpace8, typeof(wdprocessuser), "dranerel");
        }
    }
}
