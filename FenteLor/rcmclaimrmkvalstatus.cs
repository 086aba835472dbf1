/*
 * Maps one row of the rcmclaimrmkvalstatus table to five long fields and one string of up to 128
 * characters. Each row carries an rcmclaimrmknum, the same column name as the primary key of
 * rcmclaimremark, alongside batchnum and rcmeobchecknum values. As in the other classes, a single
 * TableDefinition built by initTableDef at type initialization backs both Columns and
 * GetTableDefinition. Setters go through setFieldIfDifferent, and InitializeColumns binds each
 * field to its column by reference. The table has no primary key, so SetMaxnumKey does nothing.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;

using FenteLor;

namespace FenteLor
{
    [Serializable]
    public sealed class rcmclaimrmkvalstatus : DataObject 
{
        /// <summary>
        /// Handles for the six columns, created against _tableDef after the outer type has
        /// initialized. RCMERRORMSG is the only CharColumn; the rest are IntegerColumn.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn RCMEOBCHECKNUM = DatabaseColumn.Create<IntegerColumn>("rcmeobchecknum", _tableDef);
            public static readonly IntegerColumn RCMCLAIMRMKNUM = DatabaseColumn.Create<IntegerColumn>("rcmclaimrmknum", _tableDef);
            public static readonly IntegerColumn RCMVALSTATNUM = DatabaseColumn.Create<IntegerColumn>("rcmvalstatnum", _tableDef);
            public static readonly IntegerColumn RCMGRDCOLENUM = DatabaseColumn.Create<IntegerColumn>("rcmgrdcolenum", _tableDef);
            public static readonly CharColumn RCMERRORMSG = DatabaseColumn.Create<CharColumn>("rcmerrormsg", _tableDef);

            /// <summary>
            /// Same order as the column array in initTableDef, so an added column belongs at the
            /// same position in both.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                BATCHNUM,
                RCMEOBCHECKNUM,
                RCMCLAIMRMKNUM,
                RCMVALSTATNUM,
                RCMGRDCOLENUM,
                RCMERRORMSG
            });
        }
        /// <summary>
        /// Name constants kept in step by hand with Columns, the setter strings and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            public const string RCMEOBCHECKNUM = "rcmeobchecknum";
            public const string RCMCLAIMRMKNUM = "rcmclaimrmknum";
            public const string RCMVALSTATNUM = "rcmvalstatnum";
            public const string RCMGRDCOLENUM = "rcmgrdcolenum";
            public const string RCMERRORMSG = "rcmerrormsg";
        }

        #region Private Variables
        private long _batchnum;
        private long _rcmeobchecknum;
        private long _rcmclaimrmknum;
        private long _rcmvalstatnum;
        private long _rcmgrdcolenum;
        /// <summary>
        /// Starts at the shared default string, not null, so an unset message still has a value
        /// when the row is mapped.
        /// </summary>
        private string _rcmerrormsg = Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        #endregion

        /// <summary>
        /// One instance per type, built when the type is initialized and shared by every object and
        /// by the Columns handles.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #region Public Properties
        public long batchnum
        {
            get
            {
                return _batchnum;
            }
            set
            {
                setFieldIfDifferent(ref _batchnum, value, "batchnum");
            }
        }
        public long rcmeobchecknum
        {
            get
            {
                return _rcmeobchecknum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmeobchecknum, value, "rcmeobchecknum");
            }
        }
        public long rcmclaimrmknum
        {
            get
            {
                return _rcmclaimrmknum;
            }
            set
            {
                // A plain value here; nothing in this class checks that a matching rcmclaimremark
                // row exists.
                setFieldIfDifferent(ref _rcmclaimrmknum, value, "rcmclaimrmknum");
            }
        }
        public long rcmvalstatnum
        {
            get
            {
                return _rcmvalstatnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmvalstatnum, value, "rcmvalstatnum");
            }
        }
        public long rcmgrdcolenum
        {
            get
            {
                return _rcmgrdcolenum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmgrdcolenum, value, "rcmgrdcolenum");
            }
        }
        public string rcmerrormsg
        {
            get
            {
                return _rcmerrormsg;
            }
            set
            {
                // No length check here; the column holds 128 characters as declared in
                // initTableDef.
                setFieldIfDifferent(ref _rcmerrormsg, value, "rcmerrormsg");

            }
        }
        #endregion

        #region Public Constructors
        public rcmclaimrmkvalstatus() : base()
        {
        }
        #endregion
        /// <summary>
        /// Lazily caches the CLR type name, the same text as the table name given to
        /// TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmclaimrmkvalstatus).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds all six fields by reference to their columns, in All order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _batchnum, rcmclaimrmkvalstatus.Columns.BATCHNUM);
                objectMapper.MapColumn(ref _rcmeobchecknum, rcmclaimrmkvalstatus.Columns.RCMEOBCHECKNUM);
                objectMapper.MapColumn(ref _rcmclaimrmknum, rcmclaimrmkvalstatus.Columns.RCMCLAIMRMKNUM);
                objectMapper.MapColumn(ref _rcmvalstatnum, rcmclaimrmkvalstatus.Columns.RCMVALSTATNUM);
                objectMapper.MapColumn(ref _rcmgrdcolenum, rcmclaimrmkvalstatus.Columns.RCMGRDCOLENUM);
                objectMapper.MapColumn(ref _rcmerrormsg, rcmclaimrmkvalstatus.Columns.RCMERRORMSG);
            });
        }

        /// <summary>
        /// Empty because no column is primary and every MaxNumKey is 0, so there is no key to
        /// generate.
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

        /// <summary>
        /// All six columns are non-primary, non-identity and have MaxNumKey 0. Only rcmerrormsg
        /// takes a length.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var batchnumColumn = new ColumnDefinition("batchnum", DataType.Int);
            batchnumColumn.Property = "_batchnum";
            batchnumColumn.IsPrimary = false;
            batchnumColumn.IsIdentity = false;
            batchnumColumn.MaxNumKey = 0;
            var rcmeobchecknumColumn = new ColumnDefinition("rcmeobchecknum", DataType.Int);
            rcmeobchecknumColumn.Property = "_rcmeobchecknum";
            rcmeobchecknumColumn.IsPrimary = false;
            rcmeobchecknumColumn.IsIdentity = false;
            rcmeobchecknumColumn.MaxNumKey = 0;
            var rcmclaimrmknumColumn = new ColumnDefinition("rcmclaimrmknum", DataType.Int);
            rcmclaimrmknumColumn.Property = "_rcmclaimrmknum";
            rcmclaimrmknumColumn.IsPrimary = false;
            rcmclaimrmknumColumn.IsIdentity = false;
            rcmclaimrmknumColumn.MaxNumKey = 0;
            var rcmvalstatnumColumn = new ColumnDefinition("rcmvalstatnum", DataType.Int);
            rcmvalstatnumColumn.Property = "_rcmvalstatnum";
            rcmvalstatnumColumn.IsPrimary = false;
            rcmvalstatnumColumn.IsIdentity = false;
            rcmvalstatnumColumn.MaxNumKey = 0;
            var rcmgrdcolenumColumn = new ColumnDefinition("rcmgrdcolenum", DataType.Int);
            rcmgrdcolenumColumn.Property = "_rcmgrdcolenum";
            rcmgrdcolenumColumn.IsPrimary = false;
            rcmgrdcolenumColumn.IsIdentity = false;
            rcmgrdcolenumColumn.MaxNumKey = 0;
            var rcmerrormsgColumn = new ColumnDefinition("rcmerrormsg", DataType.Char, 128);
            rcmerrormsgColumn.Property = "_rcmerrormsg";
            rcmerrormsgColumn.IsPrimary = false;
            rcmerrormsgColumn.IsIdentity = false;
            rcmerrormsgColumn.MaxNumKey = 0;
            // Only batchnum and rcmclaimrmknum are indexed, and neither index is unique. With no
            // primary key either, several status rows may share one rcmclaimrmknum.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("rcmclaimrmkvalstatus1",
                    new ColumnDefinition[] { batchnumColumn }, DbSpace.Document),
                new IndexDefinition("rcmclaimrmkvalstatus2",
                    new ColumnDefinition[] { rcmclaimrmknumColumn }, DbSpace.Document),
            };
            // Placed in DbSpace.Document with its indexes, like rcmclaimpostingstatus and unlike
            // rcmclaimremark.
            return new TableDefinition("rcmclaimrmkvalstatus",
                new ColumnDefinition[] { batchnumColumn,rcmeobchecknumColumn,rcmclaimrmknumColumn,rcmvalstatnumColumn,rcmgrdcolenumColumn,rcmerrormsgColumn},
                indexes, DbSpace.Document, typeof(rcmclaimrmkvalstatus), "dranerel");
        }
        
    }
}
