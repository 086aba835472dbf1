/*
 * Maps one row of the amagendaitemact table, made of a primary key, an agendaitemtypenum, a name
 * and flags, using the same pattern as amagendaitem. initTableDef builds the static _tableDef
 * once, and GetTableDefinition and the handles in Columns share it. InitializeColumns binds the
 * four backing fields by reference for the data layer. SetMaxnumKey fills agendaactionnum from
 * KeyGenerator while it is zero. The table and both indexes use DbSpace.TableConfigIndex rather
 * than TableDataIndex.
 */
using System;
#pragma warning disable 1591

namespace FenteLor
{
    /// <summary>
    /// Instances are serializable, so the four instance fields, including the defaulted name, are
    /// part of the serialized state.
    /// </summary>
    [Serializable]
    public sealed class amagendaitemact : Meldanix.Data.DataObject
    {
        #region class impl

        /// <summary>
        /// Primary key. Zero marks a row that SetMaxnumKey will give a key to.
        /// </summary>
        private long _agendaactionnum;

        public long agendaactionnum
        {
            get { return _agendaactionnum; }
            set { setFieldIfDifferent(ref _agendaactionnum, value, "agendaactionnum"); }
        }

        private long _agendaitemtypenum;

        public long agendaitemtypenum
        {
            get { return _agendaitemtypenum; }
            set { setFieldIfDifferent(ref _agendaitemtypenum, value, "agendaitemtypenum"); }
        }

        /// <summary>
        /// The backing _agendaactionname is declared near the end of the class with a default from
        /// FenteLor.Common.Default.
        /// </summary>
        public string agendaactionname
        {
            get { return _agendaactionname; }
            set { setFieldIfDifferent(ref _agendaactionname, value, "agendaactionname"); }
        }

        private long _flags;

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Only field initializers run, so a new instance has zero key, type and flags and the
        /// shared default name.
        /// </summary>
        public amagendaitemact()
        {
            // do nothing
        }

        #endregion
        #region TableName

        private static string? _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Yields "amagendaitemact", matching the literal table name in initTableDef
                    // only while the class keeps this name.
                    _tableName = typeof(amagendaitemact).Name;
                }

                return _tableName;
            }
        }

        #endregion
        #region Columns

        /// <summary>
        /// Reading _tableDef here runs the outer static initializer first, so each handle is
        /// created against an already built definition.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn AGENDAACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.AGENDAACTIONNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AGENDAITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.AGENDAITEMTYPENUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn AGENDAACTIONNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.AGENDAACTIONNAME, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            /// <summary>
            /// Holds all four handles in table order. A new column must be added here to appear in
            /// All.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            [
                AGENDAACTIONNUM,
                AGENDAITEMTYPENUM,
                AGENDAACTIONNAME,
                FLAGS
            ]);
        }

        /// <summary>
        /// Constants are resolved at compile time, so initTableDef can use them without triggering
        /// Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string AGENDAACTIONNUM = "agendaactionnum";
            public const string AGENDAITEMTYPENUM = "agendaitemtypenum";
            public const string AGENDAACTIONNAME = "agendaactionname";
            public const string FLAGS = "flags";
        }

        #endregion
        #region GetTableDefinition

        /// <summary>
        /// Returns the one shared static definition for all instances.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // return the TableDefinition object for this type
            return _tableDef;
        }

        #endregion
        #region InitializeColumns

        /// <summary>
        /// The map action binds fields by reference, so mapped values go straight into the backing
        /// fields and skip setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Data.ColumnBuilder object
            builder.SetMapAction(objectMapper =>
            {
                // fill in the object
                objectMapper.MapColumn(ref _agendaactionnum, Columns.AGENDAACTIONNUM);
                objectMapper.MapColumn(ref _agendaitemtypenum, Columns.AGENDAITEMTYPENUM);
                objectMapper.MapColumn(ref _agendaactionname, Columns.AGENDAACTIONNAME);
                // Four bindings, one for each column in Columns.All.
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #endregion
        #region SetMaxnumKey

        /// <summary>
        /// Only a zero agendaactionnum is replaced. For example, a new action holding 0 gets the
        /// value GenerateLegacyKey returns for LegacyKeys.AgendaActionNum on the given data source,
        /// while one already holding a key keeps it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (agendaactionnum == 0)
            {
                agendaactionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AgendaActionNum);
            }
        }

        /// <summary>
        /// Fixed at false for this type, as in amagendaitem.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        #endregion
        #region static InitDataModel()

        /// <summary>
        /// Called once by the static _tableDef initializer. It reads only ColumnNames, never
        /// Columns, because Columns depends on _tableDef, which is still unset at this point.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The only primary column and the only nonzero MaxNumKey here. The other three
            // definitions pass 0.
            Meldanix.Data.ColumnDefinition agendaactionnum = new Meldanix.Data.ColumnDefinition(ColumnNames.AGENDAACTIONNUM, Meldanix.Data.DataType.Integer)
            {
                Property = "_agendaactionnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 378,
            };
            Meldanix.Data.ColumnDefinition agendaitemtypenum = new Meldanix.Data.ColumnDefinition(ColumnNames.AGENDAITEMTYPENUM, Meldanix.Data.DataType.Integer)
            {
                Property = "_agendaitemtypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // Char of length 255, matching the CharColumn handle.
            Meldanix.Data.ColumnDefinition agendaactionname = new Meldanix.Data.ColumnDefinition(ColumnNames.AGENDAACTIONNAME, Meldanix.Data.DataType.Char, 255)
            {
                Property = "_agendaactionname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition flags = new Meldanix.Data.ColumnDefinition(ColumnNames.FLAGS, Meldanix.Data.DataType.Integer)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // Unique index on the primary key.
            Meldanix.Data.IndexDefinition amagendaitemact1 = new Meldanix.Data.IndexDefinition("amagendaitemact1", [ agendaactionnum ], Meldanix.Data.DbSpace.TableConfigIndex)
            {
                IsUnique = true,
            };
            // Non-unique index on agendaitemtypenum, so many actions can share one type.
            Meldanix.Data.IndexDefinition amagendaitemact2 = new Meldanix.Data.IndexDefinition("amagendaitemact2", [ agendaitemtypenum ], Meldanix.Data.DbSpace.TableConfigIndex);
            // Returns the definition directly. Columns, indexes and table all use
            // DbSpace.TableConfigIndex, and the final string argument is passed as it stands.
            return new Meldanix.Data.TableDefinition("amagendaitemact", [
                agendaactionnum,
                agendaitemtypenum,
                agendaactionname,
                flags,
            ],
            [
                amagendaitemact1,
                amagendaitemact2,
            ],
            Meldanix.Data.DbSpace.TableConfigIndex, typeof(amagendaitemact), "dranerel");
        }

        #endregion

        /// <summary>
        /// Set before the constructor body runs, so agendaactionname starts from the shared
        /// default.
        /// </summary>
        private string _agendaactionname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        #region static _tableDef

        // initialize the table definition metadata object
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #endregion
    }
}
