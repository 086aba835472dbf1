/*
 * Maps one row of the rmviewitemimage table onto a serializable data object. Each row holds an
 * image key, the view item it belongs to, an object type and key pair, and flags, all stored as
 * long values. A static table definition is built once by initTableDef. The Columns handles,
 * ColumnNames constants, InitializeColumns mapping and column definitions describe the same five
 * columns in one order and must be changed together. Key generation is redirected: SetMaxnumKey
 * does nothing and UseNonStandardKeyGeneration returns true.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor;
using Meldanix.ADCU;

namespace FenteLor
{
    [Serializable]
    public sealed class rmviewitemimage : DataObject
    {
        /// <summary>
        /// Built once when the class is initialized and shared by every instance. Columns reads it,
        /// so the definition exists before any column handle is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// All five handles are IntegerColumn, matching DataType.Integer in initTableDef. All lists
        /// them and must stay declared after them because static initializers run in textual order.
        /// </summary>
        public static class Columns
        {
            // naming these with all caps to match SQL Server naming, making code more clear
            public static readonly IntegerColumn VIEWITEMIMGID = DatabaseColumn.Create<IntegerColumn>("viewitemimgid", _tableDef);
            public static readonly IntegerColumn VIEWITEMID = DatabaseColumn.Create<IntegerColumn>("viewitemid", _tableDef);
            public static readonly IntegerColumn RMOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("rmobjecttype", _tableDef);
            public static readonly IntegerColumn RMOBJECTKEY = DatabaseColumn.Create<IntegerColumn>("rmobjectkey", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Use All when you wish to select all columns, but do not actually need the 
            /// strong typing of safe object mapping
            /// 
            /// When you wish to specify all columns for the selector, choose All instead.
            /// 
            /// ex:  Selector.From(rmviewitemimage.Tablename);
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                                                                              {
                                                                                  VIEWITEMIMGID, 
                                                                                  VIEWITEMID,
                                                                                  RMOBJECTTYPE,
                                                                                  RMOBJECTKEY,
                                                                                  FLAGS
                                           }
                                              );
        }

        /// <summary>
        /// Compile-time copies of the column literals. They must stay identical to those in Columns
        /// and initTableDef.
        /// </summary>
        public static class ColumnNames
        { 
            public const string VIEWITEMIMGID = "viewitemimgid";
            public const string VIEWITEMID = "viewitemid";
            public const string RMOBJECTTYPE = "rmobjecttype";
            public const string RMOBJECTKEY = "rmobjectkey";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// The primary key of this table, per cd[0] in initTableDef. Its column name is spelled
        /// viewitemimgid, and that spelling is used consistently in every list.
        /// </summary>
        private long _viewitemimgid;
        public long viewitemimgid
        {
            get { return _viewitemimgid; }
            set { setFieldIfDifferent(ref _viewitemimgid, value, "viewitemimgid"); }
        }

        private long _viewitemid;
        public long viewitemid
        {
            get { return _viewitemid; }
            set { setFieldIfDifferent(ref _viewitemid, value, "viewitemid"); }
        }

        /// <summary>
        /// rmobjecttype and rmobjectkey are stored as two independent long columns. Nothing in this
        /// class ties or checks one against the other.
        /// </summary>
        private long _rmobjecttype;
        public long rmobjecttype
        {
            get { return _rmobjecttype; }
            set { setFieldIfDifferent(ref _rmobjecttype, value, "rmobjecttype"); }
        }

        private long _rmobjectkey;
        public long rmobjectkey
        {
            get { return _rmobjectkey; }
            set { setFieldIfDifferent(ref _rmobjectkey, value, "rmobjectkey"); }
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
                    _tableName = typeof(rmviewitemimage).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Binds each of the five backing fields by ref to its column handle on this instance, in
        /// the order of Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
                                     {
                                         objectMapper.MapColumn(ref _viewitemimgid, Columns.VIEWITEMIMGID);
                                         objectMapper.MapColumn(ref _viewitemid, Columns.VIEWITEMID);
                                         objectMapper.MapColumn(ref _rmobjecttype, Columns.RMOBJECTTYPE);
                                         objectMapper.MapColumn(ref _rmobjectkey, Columns.RMOBJECTKEY);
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

        /// <summary>
        /// Fills a five-entry array in order, with index 0 marked as primary. Property names the
        /// private backing field that the mapper reads and writes.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cd = new ColumnDefinition[5];
            cd[0] = new ColumnDefinition("viewitemimgid", DataType.Integer);
            cd[0].Property = "_viewitemimgid";
            cd[0].IsPrimary = true;
            cd[0].IsIdentity = false;
            cd[0].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[1] = new ColumnDefinition("viewitemid", DataType.Integer);
            cd[1].Property = "_viewitemid";
            cd[1].IsPrimary = false;
            cd[1].IsIdentity = false;
            cd[1].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[2] = new ColumnDefinition("rmobjecttype", DataType.Integer);
            cd[2].Property = "_rmobjecttype";
            cd[2].IsPrimary = false;
            cd[2].IsIdentity = false;
            cd[2].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[3] = new ColumnDefinition("rmobjectkey", DataType.Integer);
            cd[3].Property = "_rmobjectkey";
            cd[3].IsPrimary = false;
            cd[3].IsIdentity = false;
            cd[3].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[4] = new ColumnDefinition("flags", DataType.Integer);
            cd[4].Property = "_flags";
            cd[4].IsPrimary = false;
            cd[4].IsIdentity = false;
            cd[4].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            // One index, rmviewitemimage1, is declared over just the primary key column and marked
            // unique.
            IndexDefinition[] ids = new IndexDefinition[1];
            ids[0] = new IndexDefinition("rmviewitemimage1", new ColumnDefinition[] { cd[0] }, DbSpace.System);
            ids[0].IsUnique = true;
            return new TableDefinition("rmviewitemimage", cd, ids, DbSpace.System, typeof(rmviewitemimage), "dranerel");
        }

    }
}
