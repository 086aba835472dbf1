/*
 * Maps one row of the rmviewitemframe table, made up of a key, a view item reference, a source URL
 * string and a flags value, onto a serializable data object. A static table definition is built
 * once by initTableDef. The Columns handles, the ColumnNames constants, the InitializeColumns
 * mapping and the column definitions all list the same four columns in one order and must change
 * together. Key generation is redirected: SetMaxnumKey is empty and UseNonStandardKeyGeneration
 * returns true.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor;
using Meldanix.ADCU;

namespace FenteLor
{
    [Serializable]
    public sealed class rmviewitemframe : DataObject
    {
        /// <summary>
        /// Built once at class initialization and shared by all instances. Columns reads it, which
        /// forces this class's initializer to run before any column handle is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// SOURCEURL is the only VarcharColumn, and it matches DataType.String in initTableDef. The
        /// other columns are IntegerColumn backed by long fields. All must stay below the four
        /// fields because static initializers run top to bottom.
        /// </summary>
        public static class Columns
        {
            // naming these with all caps to match SQL Server naming, making code more clear
            public static readonly IntegerColumn VIEWITEMFRAMEID = DatabaseColumn.Create<IntegerColumn>("viewitemframeid", _tableDef);
            public static readonly IntegerColumn VIEWITEMID = DatabaseColumn.Create<IntegerColumn>("viewitemid", _tableDef);
            public static readonly VarcharColumn SOURCEURL = DatabaseColumn.Create<VarcharColumn>("sourceurl", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Use All when you wish to select all columns, but do not actually need the 
            /// strong typing of safe object mapping
            /// 
            /// When you wish to specify all columns for the selector, choose All instead.
            /// 
            /// ex:  Selector.From(rmviewitemframe.Tablename);
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                                                                              {
                                                                                  VIEWITEMFRAMEID, 
                                                                                  VIEWITEMID,
                                                                                  SOURCEURL,
                                                                                  FLAGS
                                           }
                                              );
        }

        /// <summary>
        /// String constants that must match the literals in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        { 
            public const string VIEWITEMFRAMEID = "viewitemframeid";
            public const string VIEWITEMID = "viewitemid";
            public const string SOURCEURL = "sourceurl";
            public const string FLAGS = "flags";
        }

        private long _viewitemframeid;
        public long viewitemframeid
        {
            get { return _viewitemframeid; }
            set { setFieldIfDifferent(ref _viewitemframeid, value, "viewitemframeid"); }
        }

        private long _viewitemid;
        public long viewitemid
        {
            get { return _viewitemid; }
            set { setFieldIfDifferent(ref _viewitemid, value, "viewitemid"); }
        }

        /// <summary>
        /// Starts at the shared default string constant rather than null, so a new object that
        /// never has its source URL set still carries that default.
        /// </summary>
        private string _sourceurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string sourceurl
        {
            get { return _sourceurl; }
            set { setFieldIfDifferent(ref _sourceurl, value, "sourceurl"); }
        }

        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(rmviewitemframe).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Binds each backing field by ref to its column handle, in the same order as Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
                                     {
                                         objectMapper.MapColumn(ref _viewitemframeid, Columns.VIEWITEMFRAMEID);
                                         objectMapper.MapColumn(ref _viewitemid, Columns.VIEWITEMID);
                                         objectMapper.MapColumn(ref _sourceurl, Columns.SOURCEURL);
                                         objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                     }
                );
        }


        /// <summary>
        /// Empty override, so calling it has no effect for this table.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return true; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cd = new ColumnDefinition[4];
            cd[0] = new ColumnDefinition("viewitemframeid", DataType.Integer);
            cd[0].Property = "_viewitemframeid";
            cd[0].IsPrimary = true;
            cd[0].IsIdentity = false;
            cd[0].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[1] = new ColumnDefinition("viewitemid", DataType.Integer);
            cd[1].Property = "_viewitemid";
            cd[1].IsPrimary = false;
            cd[1].IsIdentity = false;
            cd[1].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            // The only sized column, with a length of 1024. Values longer than that cannot be
            // stored as they are in the column the definition describes.
            cd[2] = new ColumnDefinition("sourceurl", DataType.String, 1024);
            cd[2].Property = "_sourceurl";
            cd[2].IsPrimary = false;
            cd[2].IsIdentity = false;
            cd[2].MaxNumKey = 0;
            cd[3] = new ColumnDefinition("flags", DataType.Integer);
            cd[3].Property = "_flags";
            cd[3].IsPrimary = false;
            cd[3].IsIdentity = false;
            cd[3].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            // The single index, rmviewitemframe1, covers just the primary key column and is marked
            // unique.
            IndexDefinition[] ids = new IndexDefinition[1];
            ids[0] = new IndexDefinition("rmviewitemframe1", new ColumnDefinition[] { cd[0] }, DbSpace.System);
            ids[0].IsUnique = true;
            return new TableDefinition("rmviewitemframe", cd, ids, DbSpace.System, typeof(rmviewitemframe), "dranerel");
        }

    }
}
