/*
 * Describes the mpixitemdata table and holds one of its rows as a DataObject with four typed
 * fields. initTableDef builds the column and index layout once into _tableDef, and the nested
 * Columns handles are created against it. InitializeColumns pairs each private field, by
 * reference, with its handle, and the properties write through setFieldIfDifferent. Unlike
 * mpixcontactinfo, no column is marked primary and SetMaxnumKey does nothing, so no key is
 * generated. The only unique constraint declared is the index on itemnum.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This the generated DataObject class for the table mpixitemdata.
    /// </summary>
    [Serializable]
    public sealed class mpixitemdata : DataObject
    {
        #region SQL Statements

        /// <summary>
        /// Reading _tableDef in these initializers runs the outer static initializer first, so
        /// every handle is bound to a finished definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly DateTimeColumn ATTACHEDDATE = DatabaseColumn.Create<DateTimeColumn>("attacheddate", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Holds the same four handles in declaration order; a new column belongs here, in
            /// ColumnNames and in initTableDef alike.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                                                               {MPINUM, ITEMNUM, ATTACHEDDATE, FLAGS});
        }

        public static class ColumnNames
        {
            public const string MPINUM = "mpinum";
            public const string ITEMNUM = "itemnum";
            public const string ATTACHEDDATE = "attacheddate";
            public const string FLAGS = "flags";
        }

        #endregion
        #region Constructor

        public mpixitemdata(): base()
        {
        }

        #endregion
        #region Internal Members

        internal static TableDefinition initTableDef()
        {
                // Four columns, none primary or identity and all with MaxNumKey 0, so the table
                // has no generated key column.
                ColumnDefinition[] columns = new ColumnDefinition[4];
                columns[0] = new ColumnDefinition("mpinum", DataType.INTEGER);
                columns[0].Property = "_mpinum";
                columns[0].IsPrimary = false;
                columns[0].IsIdentity = false;
                columns[0].MaxNumKey = 0;
                columns[1] = new ColumnDefinition("itemnum", DataType.INTEGER);
                columns[1].Property = "_itemnum";
                columns[1].IsPrimary = false;
                columns[1].IsIdentity = false;
                columns[1].MaxNumKey = 0;
                columns[2] = new ColumnDefinition("attacheddate", DataType.DATETIME);
                columns[2].Property = "_attacheddate";
                columns[2].IsPrimary = false;
                columns[2].IsIdentity = false;
                columns[2].MaxNumKey = 0;
                columns[3] = new ColumnDefinition("flags", DataType.INTEGER);
                columns[3].Property = "_flags";
                columns[3].IsPrimary = false;
                columns[3].IsIdentity = false;
                columns[3].MaxNumKey = 0;

                // Three indices that refer to positions in the columns array: mpinum with itemnum,
                // itemnum with attacheddate, and itemnum alone. Reordering the array means
                // renumbering these lists.
                IndexDefinition[] indices = new IndexDefinition[3];
                indices[0] = new IndexDefinition("mpixitemdata3", new ColumnDefinition[] {
                    columns[0],
                    columns[1]
                    }, DbSpace.INDEX);

                indices[1] = new IndexDefinition("mpixitemdata4", new ColumnDefinition[] {
                    columns[1],
                    columns[2]
                    }, DbSpace.INDEX);

                // Only this index is unique, so at most one row may hold a given itemnum. For
                // example, a second row with itemnum 42 conflicts even if its mpinum differs.
                indices[2] = new IndexDefinition("mpixitemdata5", new ColumnDefinition[] {
                    columns[1]
                    }, DbSpace.INDEX)
                    { IsUnique = true };


                return new TableDefinition("mpixitemdata", columns, indices, DbSpace.DATA, typeof(mpixitemdata), "dranerel");
        }

        /// <summary>
        /// One definition per type, shared by all instances and the Columns handles.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
        #region Public Interface

        private static string _tableName;

        /// <summary>
        /// Computed on first read from the type's name, giving "mpixitemdata", then cached. It does
        /// not consult _tableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mpixitemdata).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Passing each field by ref gives the mapper the field itself, not a copy; the four calls
        /// match Columns one-to-one.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _attacheddate, Columns.ATTACHEDDATE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty: with no primary-key column there is nothing to fill, so rows keep whatever
        /// values the caller set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion
        #region Properties Members

        /// <summary>
        /// mpinum, itemnum and flags start at 0. attacheddate starts at the shared default date
        /// rather than DateTime.MinValue.
        /// </summary>
        private long _mpinum;
        private long _itemnum;
        private System.DateTime _attacheddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;

        public long mpinum
        {
            get
            {
                return _mpinum;
            }
            set
            {
                // Writes go through setFieldIfDifferent with the column name, the same pattern
                // every setter here follows.
                setFieldIfDifferent(ref _mpinum, value, "mpinum");
            }
        }

        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        public System.DateTime attacheddate
        {
            get
            {
                return _attacheddate;
            }
            set
            {
                setFieldIfDifferent(ref _attacheddate, value, "attacheddate");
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
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        #endregion
    }
}
