/*
 * Maps rows of the ratasktype table, a numeric key plus a name, onto an object through the
 * Meldanix.Data DataObject base class. A static TableDefinition from initTableDef marks
 * ratasktypenum as the primary column with a unique index. This is the only type in these files
 * whose SetMaxnumKey assigns a key. The key comes from KeyGenerator when the number is still 0.
 * Setters pass changes to the base class by column name, and InitializeColumns binds the fields by
 * reference.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable()]
    public sealed class ratasktype : Meldanix.Data.DataObject
    {
        #region Inner Classes
        public static class Columns
        {
            /// <summary>
            /// Building these columns reads the outer _tableDef, which initTableDef has already
            /// produced during type initialization.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RATASKTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.RATASKTYPENUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn RATASKTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.RATASKTYPENAME, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(RATASKTYPENUM, RATASKTYPENAME);
        }
        #endregion
        #region Static
        public static class ColumnNames
        {
            /// <summary>
            /// These constants must match the names in initTableDef, since Columns pairs them with
            /// that definition.
            /// </summary>
            public const string RATASKTYPENUM = "ratasktypenum";
            public const string RATASKTYPENAME = "ratasktypename";
        }
        #endregion
        #region Member Variables

        long _ratasktypenum;
        /// <summary>
        /// The name starts from the shared default string, and the number starts at 0, which
        /// SetMaxnumKey treats as unassigned.
        /// </summary>
        string _ratasktypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion
        #region Public Properties

        public long ratasktypenum
        {
            get { return _ratasktypenum; }
            set { this.setFieldIfDifferent<long>(ref _ratasktypenum, value, ColumnNames.RATASKTYPENUM); }
        }
        public string ratasktypename
        {
            get { return _ratasktypename; }
            set { this.setFieldIfDifferent<string>(ref _ratasktypename, value, ColumnNames.RATASKTYPENAME); }
        }
        #endregion
        #region DataObject
        #region TableName

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Lazily set from the type name, which equals the table name literal used in
                // initTableDef.
                return _tableName ?? (_tableName = typeof(ratasktype).Name);
            }
        }
        #endregion

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The mapper writes the fields by ref, so loaded values bypass the setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _ratasktypenum, Columns.RATASKTYPENUM);
                objectMapper.MapColumn(ref _ratasktypename, Columns.RATASKTYPENAME);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // 0 is the long default, so a new object gets a generated key here. An object that
            // already holds a nonzero number keeps it, and a second call does not replace the key.
            if (ratasktypenum == 0)
            {
                // Assigns through the property, so the change goes through setFieldIfDifferent
                // like any other write.
                ratasktypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RATaskTypeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition RATASKTYPENUM = new Meldanix.Data.ColumnDefinition("ratasktypenum", Meldanix.Data.DataType.Integer);
            RATASKTYPENUM.Property = "_ratasktypenum";
            // ratasktypenum is the only column marked primary, and it carries a nonzero MaxNumKey.
            RATASKTYPENUM.IsPrimary = true;
            RATASKTYPENUM.IsIdentity = false;
            RATASKTYPENUM.MaxNumKey = 454;
            // Name column of type Char with length 100.
            ColumnDefinition RATASKTYPENAME = new Meldanix.Data.ColumnDefinition("ratasktypename", Meldanix.Data.DataType.Char, 100);
            RATASKTYPENAME.Property = "_ratasktypename";
            RATASKTYPENAME.IsPrimary = false;
            RATASKTYPENAME.IsIdentity = false;
            RATASKTYPENAME.MaxNumKey = 0;
            IndexDefinition PRIMARY = new Meldanix.Data.IndexDefinition("ratasktype1", new Meldanix.Data.ColumnDefinition[] { RATASKTYPENUM }, Meldanix.Data.DbSpace.Data);
            // The index over the primary column is declared unique, so no two rows share a
            // ratasktypenum.
            PRIMARY.IsUnique = true;
            return new Meldanix.Data.TableDefinition("ratasktype", new Meldanix.Data.ColumnDefinition[] { RATASKTYPENUM, RATASKTYPENAME }, new Meldanix.Data.IndexDefinition[] { PRIMARY }, DbSpace.Data, typeof(ratasktype), "dranerel");
        }
        #endregion
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
