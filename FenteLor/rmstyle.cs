/*
 * Maps one row of the rmstyle table onto a DataObject: styleid and viewitemid as long fields, and
 * two 255-character columns, rmname and value, as strings. initTableDef builds the static
 * _tableDef once. Columns creates typed handles against it, and InitializeColumns hands the mapper
 * a delegate that binds each handle to its field by ref. styleid is the primary column and the
 * only indexed one, SetMaxnumKey is empty and every MaxNumKey is 0.
 */
using System;
using System.Data.Common;

using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class rmstyle : Meldanix.Data.DataObject
    {
        public static class Columns
        {
            public static readonly IntegerColumn STYLEID = DatabaseColumn.Create<IntegerColumn>("styleid", _tableDef);
            public static readonly CharColumn RMNAME = DatabaseColumn.Create<CharColumn>("rmname", _tableDef);
            /// <summary>
            /// VALUE is the handle for the column named "value", which backs the property of the
            /// same name.
            /// </summary>
            public static readonly CharColumn VALUE = DatabaseColumn.Create<CharColumn>("value", _tableDef);
            public static readonly IntegerColumn VIEWITEMID = DatabaseColumn.Create<IntegerColumn>("viewitemid", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                STYLEID,
                RMNAME,
                VALUE,
                VIEWITEMID
            );
        }

        public static class ColumnNames
        {
            public const string STYLEID = "styleid";
            public const string RMNAME = "rmname";
            public const string VALUE = "value";
            public const string VIEWITEMID = "viewitemid";
        }

        private long _styleid;
        /// <summary>
        /// Both string fields start at a shared default constant from Common.Default rather than
        /// being left unset.
        /// </summary>
        private string _rmname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _value = Common.Default.ONBASE_DEFAULT_STRING;
        private long _viewitemid;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Built once per class. Columns reads it, so initTableDef must not touch Columns, or
        /// Columns would see null.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public long styleid
        {
            get
            {
                return _styleid;
            }
            set
            {
                this.setFieldIfDifferent(ref _styleid, value, "styleid");
            }
        }

        public string rmname
        {
            get
            {
                return _rmname;
            }
            set
            {
                this.setFieldIfDifferent(ref _rmname, value, "rmname");
            }
        }

        /// <summary>
        /// The property is named value, so inside its own setter the bare identifier value means
        /// the implicit setter parameter, not this property. Elsewhere in the class, value means
        /// the property.
        /// </summary>
        public string value
        {
            get
            {
                return _value;
            }
            set
            {
                // Passes the incoming string with the column name "value". Its length is not
                // checked here against the 255 declared in initTableDef.
                this.setFieldIfDifferent(ref _value, value, "value");
            }
        }

        public long viewitemid
        {
            get
            {
                return _viewitemid;
            }
            set
            {
                this.setFieldIfDifferent(ref _viewitemid, value, "viewitemid");
            }
        }

        public static string TableName
        {
            get
            {
                // First access stores typeof(rmstyle).Name, which is "rmstyle", the same text as
                // the table name registered below.
                if (_tableName == null)
                {
                    _tableName = typeof(rmstyle).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance, so each ref handed to MapColumn is this
            // object's own field, in the same order as initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _styleid, Columns.STYLEID);
                objectMapper.MapColumn(ref _rmname, Columns.RMNAME);
                objectMapper.MapColumn(ref _value, Columns.VALUE);
                objectMapper.MapColumn(ref _viewitemid, Columns.VIEWITEMID);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Not applicable, uses non standard key generation
        }

        /// <summary>
        /// Returns true, which goes together with the empty SetMaxnumKey and a MaxNumKey of 0 on
        /// every column.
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

            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("styleid", DataType.Integer);
            columns[0].Property = "_styleid";
            // styleid is the only column flagged primary.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("rmname", DataType.Char, 255);
            columns[1].Property = "_rmname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // value has a declared length of 255, as does rmname above.
            columns[2] = new ColumnDefinition("value", DataType.Char, 255);
            columns[2].Property = "_value";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("viewitemid", DataType.Integer);
            columns[3].Property = "_viewitemid";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // rmstyle1 indexes styleid alone; rmname, value and viewitemid have no index.
            indexes[0] = new IndexDefinition("rmstyle1", new ColumnDefinition[] { columns[0] }, DbSpace.Table);
            retVal = new TableDefinition("rmstyle", columns, indexes, DbSpace.Table, typeof(rmstyle), "dranerel");

            return retVal;
        }

    }
}
