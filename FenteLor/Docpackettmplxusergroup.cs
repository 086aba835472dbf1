/*
 * Maps one row of the docpackettmplxusergroup table: a pair of integers, docpackettmplnum and
 * usergroupnum, that together form the primary key, with no other columns. initTableDef builds the
 * static table definition once, and the nested Columns handles are created against it.
 * InitializeColumns binds the two private fields to those handles, so the mapper and the
 * properties share the same storage. SetMaxnumKey does nothing, so both key values come from the
 * caller.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable]
    public sealed class docpackettmplxusergroup : Meldanix.Data.DataObject {
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private long _docpackettmplnum;
        private long _usergroupnum;
        private static string _tableName;

        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn DOCPACKETTMPLNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docpackettmplnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usergroupnum", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new Meldanix.Data.DatabaseColumn[] {
						DOCPACKETTMPLNUM,
						USERGROUPNUM
					});
        }
        public static class ColumnNames {
            public const string DOCPACKETTMPLNUM = "docpackettmplnum";
            public const string USERGROUPNUM = "usergroupnum";
        }
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        #region Properties

        public long docpackettmplnum {
            get { return _docpackettmplnum; }
            set { setFieldIfDifferent(ref _docpackettmplnum, value, "docpackettmplnum"); }
        }
        public long usergroupnum {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }
        /// <summary>
        /// Lazily cached class name. It matches the table name string in initTableDef only because
        /// the two are spelled the same.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(docpackettmplxusergroup).Name;
                }
                return _tableName;
            }
        }
        #endregion
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Fields are passed by ref in the same order as Columns.All, so the mapper can fill or
            // read them directly.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _docpackettmplnum, Columns.DOCPACKETTMPLNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
            });
        }

        /// <summary>
        /// Empty because neither key column has a nonzero MaxNumKey. A zero usergroupnum or
        /// docpackettmplnum stays zero.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        public override bool UseNonStandardKeyGeneration { 
            get {
                return false;
            }
        }
        internal static TableDefinition initTableDef() {
            ColumnDefinition col_docpackettmplnum;
            ColumnDefinition col_usergroupnum;
            col_docpackettmplnum = new ColumnDefinition("docpackettmplnum", DataType.Integer);
            {
                col_docpackettmplnum.Property = "_docpackettmplnum";
                col_docpackettmplnum.IsPrimary = true;
                col_docpackettmplnum.IsIdentity = false;
                col_docpackettmplnum.MaxNumKey = 0;
            }
            col_usergroupnum = new ColumnDefinition("usergroupnum", DataType.Integer);
            {
                col_usergroupnum.Property = "_usergroupnum";
                col_usergroupnum.IsPrimary = true;
                col_usergroupnum.IsIdentity = false;
                col_usergroupnum.MaxNumKey = 0;
            }
            // The only index is on usergroupnum, the second key column. This differs from the
            // docpackettmplxdoctype table, whose index is on docpackettmplnum.
            IndexDefinition[] indexes = new IndexDefinition[1] { 
					new IndexDefinition("docpackettmplxusergroup1", new ColumnDefinition[]{col_usergroupnum}, DbSpace.Data), 
				};
            return new TableDefinition("docpackettmplxusergroup", new ColumnDefinition[2] {
					col_docpackettmplnum, 
					col_usergroupnum}, indexes, DbSpace.Data, typeof(FenteLor.docpackettmplxusergroup), "dranerel");
        }
    }
}
