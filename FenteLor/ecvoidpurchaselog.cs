/*
 * Maps rows of the ecvoidpurchaselog table onto a sealed DataObject subclass with six fields: a
 * purchase number, a void date, two user numbers, an integer flags value and a text reason.
 * ecpurchasenum is the only column marked primary and the only one indexed, so rows are keyed by
 * it. initTableDef builds one static TableDefinition, which every instance and the typed columns
 * in Columns share. InitializeColumns binds those columns to the private fields by reference, and
 * the setters hand each change to the base class. The date and the reason start from shared
 * defaults in FenteLor.Common.Default rather than from the C# field defaults.
 */
using System;

namespace FenteLor
{
    #region ecvoidpurchaselog
    [Serializable()]
    public sealed class ecvoidpurchaselog : Meldanix.Data.DataObject
    {
        #region Definitions

        [NonSerialized]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The array order is ecpurchasenum, voiddate, voidbyusernum, flags, voidreason,
            // voidbyecusernum, and only columns[0] goes into the ecvoidpurchaselog1 index.
            // voidreason is the only column with a declared length (CHAR, 250), and voiddate is
            // the only DATETIME column.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("ecpurchasenum", Meldanix.Data.DataType.INTEGER){ Property = "_ecpurchasenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0}, new Meldanix.Data.ColumnDefinition("voiddate", Meldanix.Data.DataType.DATETIME){ Property = "_voiddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new Meldanix.Data.ColumnDefinition("voidbyusernum", Meldanix.Data.DataType.INTEGER){ Property = "_voidbyusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER){ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new Meldanix.Data.ColumnDefinition("voidreason", Meldanix.Data.DataType.CHAR, 250){ Property = "_voidreason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new Meldanix.Data.ColumnDefinition("voidbyecusernum", Meldanix.Data.DataType.INTEGER){ Property = "_voidbyecusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]{new Meldanix.Data.IndexDefinition("ecvoidpurchaselog1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.MELDANIX_DOCDATA)};
            // This table and its index are placed in MELDANIX_DOCDATA, unlike the link tables in
            // the system data space.
            return new Meldanix.Data.TableDefinition("ecvoidpurchaselog", columns, indexes, Meldanix.Data.DbSpace.MELDANIX_DOCDATA, typeof(ecvoidpurchaselog), "dranerel");
        }

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each constant repeats a name from initTableDef and is the name that Columns pairs with
        /// _tableDef, so the two must change together.
        /// </summary>
        public static class ColumnNames
        {
            public const string ECPURCHASENUM = "ecpurchasenum";
            public const string VOIDDATE = "voiddate";
            public const string VOIDBYUSERNUM = "voidbyusernum";
            public const string FLAGS = "flags";
            public const string VOIDREASON = "voidreason";
            public const string VOIDBYECUSERNUM = "voidbyecusernum";
        }

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn ECPURCHASENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ECPURCHASENUM, ecvoidpurchaselog._tableDef);
            /// <summary>
            /// Each column class matches its DataType in initTableDef: DateTimeColumn for the
            /// DATETIME column here, CharColumn for CHAR on VOIDREASON and IntegerColumn for the
            /// rest. A type changed in one place must be changed in the other.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn VOIDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.VOIDDATE, ecvoidpurchaselog._tableDef);
            public static readonly Meldanix.Data.IntegerColumn VOIDBYUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.VOIDBYUSERNUM, ecvoidpurchaselog._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, ecvoidpurchaselog._tableDef);
            public static readonly Meldanix.Data.CharColumn VOIDREASON = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.VOIDREASON, ecvoidpurchaselog._tableDef);
            public static readonly Meldanix.Data.IntegerColumn VOIDBYECUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.VOIDBYECUSERNUM, ecvoidpurchaselog._tableDef);

            /// <summary>
            /// All gathers the six columns in table order and must stay below them, because static
            /// fields initialize top to bottom and an earlier All would hold nulls.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                ecvoidpurchaselog.Columns.ECPURCHASENUM,
                ecvoidpurchaselog.Columns.VOIDDATE,
                ecvoidpurchaselog.Columns.VOIDBYUSERNUM,
                ecvoidpurchaselog.Columns.FLAGS,
                ecvoidpurchaselog.Columns.VOIDREASON,
                ecvoidpurchaselog.Columns.VOIDBYECUSERNUM});
        }
        #endregion


        #region Instance Properties and Variables

        /// <summary>
        /// As in the other table classes here, an INTEGER column is held in a long field.
        /// </summary>
        private long _ecpurchasenum;
        public long ecpurchasenum
        {
            get { return _ecpurchasenum; }
            set
            {
                base.setFieldIfDifferent(ref _ecpurchasenum, value, "ecpurchasenum");
            }
        }

        /// <summary>
        /// The field starts at the shared default date from FenteLor.Common.Default rather than
        /// DateTime's own default, and keeps that value until a setter or the mapper replaces it.
        /// </summary>
        private System.DateTime _voiddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime voiddate
        {
            get { return _voiddate; }
            set
            {
                base.setFieldIfDifferent(ref _voiddate, value, "voiddate");
            }
        }

        private long _voidbyusernum;
        public long voidbyusernum
        {
            get { return _voidbyusernum; }
            set
            {
                base.setFieldIfDifferent(ref _voidbyusernum, value, "voidbyusernum");
            }
        }

        private long _flags;
        public long flags
        {
            get { return _flags; }
            set
            {
                base.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// The field starts at the shared default string from FenteLor.Common.Default rather than
        /// the C# field default.
        /// </summary>
        private string _voidreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string voidreason
        {
            get { return _voidreason; }
            set
            {
                base.setFieldIfDifferent(ref _voidreason, value, "voidreason");
            }
        }

        private long _voidbyecusernum;
        public long voidbyecusernum
        {
            get { return _voidbyecusernum; }
            set
            {
                base.setFieldIfDifferent(ref _voidbyecusernum, value, "voidbyecusernum");
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The value is set lazily from the type name, ecvoidpurchaselog, which matches the literal
        /// in initTableDef only while the class keeps that name.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(ecvoidpurchaselog).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The columns are mapped in the order they are declared. Each MapColumn call gets its
        /// field by ref, so values handled here do not pass through the property setters.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _ecpurchasenum, ecvoidpurchaselog.Columns.ECPURCHASENUM);
                objectMapper.MapColumn(ref _voiddate, ecvoidpurchaselog.Columns.VOIDDATE);
                objectMapper.MapColumn(ref _voidbyusernum, ecvoidpurchaselog.Columns.VOIDBYUSERNUM);
                objectMapper.MapColumn(ref _flags, ecvoidpurchaselog.Columns.FLAGS);
                objectMapper.MapColumn(ref _voidreason, ecvoidpurchaselog.Columns.VOIDREASON);
                objectMapper.MapColumn(ref _voidbyecusernum, ecvoidpurchaselog.Columns.VOIDBYECUSERNUM);
            });
        }

        /// <summary>
        /// The body is empty; no column sets a MaxNumKey other than 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion
        #region Properties

        public override bool UseNonStandardKeyGeneration => false;
        #endregion
    }
    #endregion
}
