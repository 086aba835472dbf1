/*
 * Maps one row of the rcmclaimpostingstatus table to four long fields and back. A single
 * TableDefinition is built by initTableDef when the type is initialized. The Columns class and
 * GetTableDefinition both hand out that same instance. Properties read the private fields directly
 * and write them through the base class's setFieldIfDifferent. InitializeColumns registers a map
 * action that binds each field by reference to its column. No column is primary or keyed, so
 * SetMaxnumKey has nothing to fill.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;

using FenteLor;

namespace FenteLor
{
    [Serializable]
    public sealed class rcmclaimpostingstatus : DataObject 
{
        /// <summary>
        /// Typed column handles built against _tableDef. Reading any of them goes through the outer
        /// type's static field, which forces the outer type to initialize first, so _tableDef is
        /// already set when these handles are created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn RCMEOBCHECKNUM = DatabaseColumn.Create<IntegerColumn>("rcmeobchecknum", _tableDef);
            public static readonly IntegerColumn RCMCLAIMNUM = DatabaseColumn.Create<IntegerColumn>("rcmclaimnum", _tableDef);
            public static readonly IntegerColumn RCMPOSTSTATNUM = DatabaseColumn.Create<IntegerColumn>("rcmpoststatnum", _tableDef);

            /// <summary>
            /// All lists the four columns in the same order as the column array passed to
            /// TableDefinition, so an added column should be appended in both places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                BATCHNUM,
                RCMEOBCHECKNUM,
                RCMCLAIMNUM,
                RCMPOSTSTATNUM
            });
        }
        /// <summary>
        /// Plain string copies of the column names. A rename has to change these, the Columns
        /// entries, the setter strings and initTableDef together, since nothing here ties them to
        /// each other.
        /// </summary>
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            public const string RCMEOBCHECKNUM = "rcmeobchecknum";
            public const string RCMCLAIMNUM = "rcmclaimnum";
            public const string RCMPOSTSTATNUM = "rcmpoststatnum";
        }

        #region Private Variables
        private long _batchnum;
        private long _rcmeobchecknum;
        private long _rcmclaimnum;
        private long _rcmpoststatnum;
        private static string _tableName;

        #endregion

        /// <summary>
        /// Built once per type and shared by every instance, and the Columns handles are created
        /// against this same object.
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
                // The third argument is the same text as ColumnNames.BATCHNUM, and every other
                // setter in this class follows that pattern with its own column name.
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
        public long rcmclaimnum
        {
            get
            {
                return _rcmclaimnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmclaimnum, value, "rcmclaimnum");
            }
        }
        public long rcmpoststatnum
        {
            get
            {
                return _rcmpoststatnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmpoststatnum, value, "rcmpoststatnum");
            }
        }
        #endregion

        #region Public Constructors
        public rcmclaimpostingstatus() : base()
        {
        }
        #endregion
        /// <summary>
        /// Lazily caches the CLR type name, which is the same text as the table name given to
        /// TableDefinition. Two threads that both see null compute the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmclaimpostingstatus).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Each MapColumn call gets its field by ref so the mapper works on the instance field
        /// itself. The field and the Columns entry on each line must name the same column.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _batchnum, rcmclaimpostingstatus.Columns.BATCHNUM);
                objectMapper.MapColumn(ref _rcmeobchecknum, rcmclaimpostingstatus.Columns.RCMEOBCHECKNUM);
                objectMapper.MapColumn(ref _rcmclaimnum, rcmclaimpostingstatus.Columns.RCMCLAIMNUM);
                objectMapper.MapColumn(ref _rcmpoststatnum, rcmclaimpostingstatus.Columns.RCMPOSTSTATNUM);
            });
        }

        /// <summary>
        /// Left empty because every column in initTableDef has IsPrimary false and MaxNumKey 0, so
        /// there is no key value to generate.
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
        /// Each column is an Int with no identity and no key counter. Only batchnum, rcmclaimnum
        /// and rcmpoststatnum get a single-column index, so rcmeobchecknum has no index of its own.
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
            var rcmclaimnumColumn = new ColumnDefinition("rcmclaimnum", DataType.Int);
            rcmclaimnumColumn.Property = "_rcmclaimnum";
            rcmclaimnumColumn.IsPrimary = false;
            rcmclaimnumColumn.IsIdentity = false;
            rcmclaimnumColumn.MaxNumKey = 0;
            var rcmpoststatnumColumn = new ColumnDefinition("rcmpoststatnum", DataType.Int);
            rcmpoststatnumColumn.Property = "_rcmpoststatnum";
            rcmpoststatnumColumn.IsPrimary = false;
            rcmpoststatnumColumn.IsIdentity = false;
            rcmpoststatnumColumn.MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("rcmclaimpostingstatus1",
                    new ColumnDefinition[] { batchnumColumn }, DbSpace.Document),
                new IndexDefinition("rcmclaimpostingstatus2",
                    new ColumnDefinition[] { rcmclaimnumColumn }, DbSpace.Document),
                new IndexDefinition("rcmclaimpostingstatus3",
                    new ColumnDefinition[] { rcmpoststatnumColumn }, DbSpace.Document),
            };
            // The table and all three indexes are placed in DbSpace.Document, and the column array
            // order is the order All uses.
            return new TableDefinition("rcmclaimpostingstatus",
                new ColumnDefinition[] { batchnumColumn,rcmeobchecknumColumn,rcmclaimnumColumn,rcmpoststatnumColumn},
                indexes, DbSpace.Document, typeof(rcmclaimpostingstatus), "dranerel");
        }
        
    }
}
