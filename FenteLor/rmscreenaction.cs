/*
 * Maps one row of the rmscreenaction table onto a DataObject, with six integer columns held as
 * long fields. initTableDef builds the static _tableDef once, Columns builds typed handles against
 * it, and InitializeColumns gives the mapper a delegate that binds each handle to its field by
 * ref. screenactionid is the primary column and the sole member of a unique index. actionid,
 * screenid, sequenceid and viewid are stored as plain integers. The column names screenid and
 * sequenceid also appear in rmscreen and rmsequences, but nothing in this class links them.
 */
using System;
using System.Data.Common;

using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class rmscreenaction : Meldanix.Data.DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Reading this field first runs the outer static initializer, so _tableDef is built
            /// before any handle is created. The name is the same literal used for column 0 in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn SCREENACTIONID = DatabaseColumn.Create<IntegerColumn>("screenactionid", _tableDef);
            public static readonly IntegerColumn ACTIONID = DatabaseColumn.Create<IntegerColumn>("actionid", _tableDef);
            public static readonly IntegerColumn SCREENID = DatabaseColumn.Create<IntegerColumn>("screenid", _tableDef);
            public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
            public static readonly IntegerColumn VIEWID = DatabaseColumn.Create<IntegerColumn>("viewid", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All follows the order of initTableDef and of the map delegate: screenactionid,
            /// actionid, screenid, sequenceid, viewid, flags.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                SCREENACTIONID,
                ACTIONID,
                SCREENID,
                SEQUENCEID,
                VIEWID,
                FLAGS
            );
        }

        /// <summary>
        /// These constants can be used in switch labels and attribute arguments. Their values
        /// repeat the literals in Columns, the setters and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string SCREENACTIONID = "screenactionid";
            public const string ACTIONID = "actionid";
            public const string SCREENID = "screenid";
            public const string SEQUENCEID = "sequenceid";
            public const string VIEWID = "viewid";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Every column is DataType.Integer and is held here as long. With no string column, no
        /// field needs an initial default.
        /// </summary>
        private long _screenactionid;
        private long _actionid;
        private long _screenid;
        private long _sequenceid;
        private long _viewid;
        private long _flags;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Shared by every instance through GetTableDefinition. initTableDef reads nothing from
        /// Columns, which keeps Columns from seeing this field before it is set.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public long screenactionid
        {
            get
            {
                return _screenactionid;
            }
            set
            {
                // setFieldIfDifferent takes the field by ref, along with the new value and the
                // column name, here "screenactionid".
                this.setFieldIfDifferent(ref _screenactionid, value, "screenactionid");
            }
        }

        public long actionid
        {
            get
            {
                return _actionid;
            }
            set
            {
                this.setFieldIfDifferent(ref _actionid, value, "actionid");
            }
        }

        public long screenid
        {
            get
            {
                return _screenid;
            }
            set
            {
                this.setFieldIfDifferent(ref _screenid, value, "screenid");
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
                this.setFieldIfDifferent(ref _sequenceid, value, "sequenceid");
            }
        }

        public long viewid
        {
            get
            {
                return _viewid;
            }
            set
            {
                this.setFieldIfDifferent(ref _viewid, value, "viewid");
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
                this.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                // Cached after the first read. typeof(rmscreenaction).Name yields
                // "rmscreenaction", which matches the table name registered in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(rmscreenaction).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance, so each ref refers to this object's field when
            // the mapper runs it. A column added to initTableDef is not bound unless it also gets
            // a line here and a handle in Columns.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _screenactionid, Columns.SCREENACTIONID);
                objectMapper.MapColumn(ref _actionid, Columns.ACTIONID);
                objectMapper.MapColumn(ref _screenid, Columns.SCREENID);
                objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
                objectMapper.MapColumn(ref _viewid, Columns.VIEWID);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Not applicable, uses non standard key generation
        }

        /// <summary>
        /// Returns true, which goes together with the empty SetMaxnumKey and a MaxNumKey of 0 on
        /// all six columns.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }

        internal static TableDefinition initTableDef()
        {
            TableDefinition retVal;

            ColumnDefinition[] columns = new ColumnDefinition[6];
            // screenactionid is the only primary column; every other column sets IsPrimary to
            // false.
            columns[0] = new ColumnDefinition("screenactionid", DataType.Integer);
            // The Property string names the private field, so renaming the field does not change
            // this text.
            columns[0].Property = "_screenactionid";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("actionid", DataType.Integer);
            columns[1].Property = "_actionid";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("screenid", DataType.Integer);
            columns[2].Property = "_screenid";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("sequenceid", DataType.Integer);
            columns[3].Property = "_sequenceid";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("viewid", DataType.Integer);
            columns[4].Property = "_viewid";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("flags", DataType.Integer);
            columns[5].Property = "_flags";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            // The single index, rmscreenaction1, covers screenactionid alone and is declared
            // unique below. No index covers screenid or sequenceid.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("rmscreenaction1", new ColumnDefinition[] { columns[0] }, DbSpace.Table);
            indexes[0].IsUnique = true;
            // Registers the table as "rmscreenaction" with this class as the row type.
            retVal = new TableDefinition("rmscreenaction", columns, indexes, DbSpace.Table, typeof(rmscreenaction), "dranerel");

            return retVal;
        }

    }
}
