/*
 * Maps one row of the rmviewitemfolder table onto a serializable data object with seven long
 * fields. A single static table definition is built once, when the class is first used. The typed
 * column handles, the column-name constants, the field mapping in InitializeColumns and the column
 * list in initTableDef all describe the same seven columns in the same order. A rename or a new
 * column has to be made in every one of those places and in the property setter's name literal.
 * Key generation is redirected: SetMaxnumKey does nothing and UseNonStandardKeyGeneration reports
 * true.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor;
using Meldanix.ADCU;

namespace FenteLor
{
    [Serializable]
    public sealed class rmviewitemfolder : DataObject
    {
        /// <summary>
        /// Shared by every instance and built by initTableDef when the class is initialized. It is
        /// marked NonSerialized so it is not written out with an instance. The Columns nested class
        /// reads this field, and reading a static field of the outer class runs the outer
        /// initializer first, so the column handles are created against a definition that is
        /// already built.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the one cached static definition, so every instance reports the same
        /// TableDefinition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each handle is created from its column name and the shared table definition. Static
        /// readonly initializers run in textual order, so All must stay below the seven fields it
        /// lists. If All were moved above them, its array would hold nulls.
        /// </summary>
        public static class Columns
        {
            // naming these with all caps to match SQL Server naming, making code more clear
            public static readonly IntegerColumn VIEWITEMFOLDERID = DatabaseColumn.Create<IntegerColumn>("viewitemfolderid", _tableDef);
            public static readonly IntegerColumn FOLDERID = DatabaseColumn.Create<IntegerColumn>("folderid", _tableDef);
            public static readonly IntegerColumn FOLDERIDFLAGS = DatabaseColumn.Create<IntegerColumn>("folderidflags", _tableDef);
            public static readonly IntegerColumn FOLDERTYPE = DatabaseColumn.Create<IntegerColumn>("foldertype", _tableDef);
            public static readonly IntegerColumn FOLDERTYPEFLAGS = DatabaseColumn.Create<IntegerColumn>("foldertypeflags", _tableDef);
            public static readonly IntegerColumn VIEWITEMID = DatabaseColumn.Create<IntegerColumn>("viewitemid", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Use All when you wish to select all columns, but do not actually need the 
            /// strong typing of safe object mapping
            /// 
            /// When you wish to specify all columns for the selector, choose All instead.
            /// 
            /// ex:  Selector.From(rmviewitemfolder.Tablename);
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                                                                              {
                                                                                  VIEWITEMFOLDERID, 
                                                                                  FOLDERID,
                                                                                  FOLDERIDFLAGS,
                                                                                  FOLDERTYPE,
                                                                                  FOLDERTYPEFLAGS,
                                                                                  VIEWITEMID,
                                                                                  FLAGS
                                           }
                                              );
        }

        /// <summary>
        /// Compile-time string constants that repeat the literals used in Columns and initTableDef.
        /// They can be used where a constant expression is required, and they must be kept
        /// identical to those literals.
        /// </summary>
        public static class ColumnNames
        { 
            public const string VIEWITEMFOLDERID = "viewitemfolderid";
            public const string FOLDERID = "folderid";
            public const string FOLDERIDFLAGS = "folderidflags";
            public const string FOLDERTYPE = "foldertype";
            public const string FOLDERTYPEFLAGS = "foldertypeflags";
            public const string VIEWITEMID = "viewitemid";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Every property below follows the same pattern. The private field is what the mapper in
        /// InitializeColumns binds to, and initTableDef names it through its Property string. The
        /// setter hands the field by ref to setFieldIfDifferent together with the property name as
        /// a literal. A rename tool will not update that literal.
        /// </summary>
        private long _viewitemfolderid;
        public long viewitemfolderid
        {
            get { return _viewitemfolderid; }
            set { setFieldIfDifferent(ref _viewitemfolderid, value, "viewitemfolderid"); }
        }

        private long _folderid;
        public long folderid
        {
            get { return _folderid; }
            set { setFieldIfDifferent(ref _folderid, value, "folderid"); }
        }

        private long _folderidflags;
        public long folderidflags
        {
            get { return _folderidflags; }
            set { setFieldIfDifferent(ref _folderidflags, value, "folderidflags"); }
        }

        private long _foldertype;
        public long foldertype
        {
            get { return _foldertype; }
            set { setFieldIfDifferent(ref _foldertype, value, "foldertype"); }
        }

        private long _foldertypeflags;
        public long foldertypeflags
        {
            get { return _foldertypeflags; }
            set { setFieldIfDifferent(ref _foldertypeflags, value, "foldertypeflags"); }
        }
        private long _viewitemid;
        public long viewitemid
        {
            get { return _viewitemid; }
            set { setFieldIfDifferent(ref _viewitemid, value, "viewitemid"); }
        }

        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private static string _tableName;
        /// <summary>
        /// Lazily caches the class name through typeof, which gives "rmviewitemfolder". That
        /// matches the table name passed to TableDefinition in initTableDef, so renaming the class
        /// changes this value but not the definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(rmviewitemfolder).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Registers one mapping action that binds each private backing field by ref to its typed
        /// column handle. The lambda uses the fields of this instance, so each mapped object reads
        /// and writes its own storage. The order here follows Columns.All and initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
                                     {
                                         objectMapper.MapColumn(ref _viewitemfolderid, Columns.VIEWITEMFOLDERID);
                                         objectMapper.MapColumn(ref _folderid, Columns.FOLDERID);
                                         objectMapper.MapColumn(ref _folderidflags, Columns.FOLDERIDFLAGS);
                                         objectMapper.MapColumn(ref _foldertype, Columns.FOLDERTYPE);
                                         objectMapper.MapColumn(ref _foldertypeflags, Columns.FOLDERTYPEFLAGS);
                                         objectMapper.MapColumn(ref _viewitemid, Columns.VIEWITEMID);
                                         objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                     }
                );
        }


        /// <summary>
        /// An empty override, so calling it with any data source name has no effect for this table.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Always true for this table. Together with IsIdentity false on the key column, no
        /// automatic key is configured in the definition itself.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return true; }
        }

        /// <summary>
        /// Builds the schema once, for use by the static initializer. The array is sized to exactly
        /// seven entries, and each index is filled in order. Adding a column means growing the
        /// array and adding a matching field, property, column handle, mapping and constant.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cd = new ColumnDefinition[7];
            cd[0] = new ColumnDefinition("viewitemfolderid", DataType.Integer);
            // Property holds the backing field's name as a string, not the public property's name,
            // so it must track the field if the field is renamed.
            cd[0].Property = "_viewitemfolderid";
            cd[0].IsPrimary = true;
            cd[0].IsIdentity = false;
            cd[0].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[1] = new ColumnDefinition("folderid", DataType.Integer);
            cd[1].Property = "_folderid";
            cd[1].IsPrimary = false;
            cd[1].IsIdentity = false;
            cd[1].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[2] = new ColumnDefinition("folderidflags", DataType.Integer);
            cd[2].Property = "_folderidflags";
            cd[2].IsPrimary = false;
            cd[2].IsIdentity = false;
            cd[2].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[3] = new ColumnDefinition("foldertype", DataType.Integer);
            cd[3].Property = "_foldertype";
            cd[3].IsPrimary = false;
            cd[3].IsIdentity = false;
            cd[3].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[4] = new ColumnDefinition("foldertypeflags", DataType.Integer);
            cd[4].Property = "_foldertypeflags";
            cd[4].IsPrimary = false;
            cd[4].IsIdentity = false;
            cd[4].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[5] = new ColumnDefinition("viewitemid", DataType.Integer);
            cd[5].Property = "_viewitemid";
            cd[5].IsPrimary = false;
            cd[5].IsIdentity = false;
            cd[5].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[6] = new ColumnDefinition("flags", DataType.Integer);
            cd[6].Property = "_flags";
            cd[6].IsPrimary = false;
            cd[6].IsIdentity = false;
            cd[6].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            // One index, rmviewitemfolder1, covers only the primary key column. IsUnique is left
            // at whatever the IndexDefinition constructor sets, unlike in the sibling frame and
            // image definitions.
            IndexDefinition[] ids = new IndexDefinition[1];
            ids[0] = new IndexDefinition("rmviewitemfolder1", new ColumnDefinition[] { cd[0] }, DbSpace.System);
            return new TableDefinition("rmviewitemfolder", cd, ids, DbSpace.System, typeof(rmviewitemfolder), "dranerel");
        }

    }
}
