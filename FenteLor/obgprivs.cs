/*
 * Maps rows of the obgprivs table, which holds a usergroupnum and three integer privilege columns.
 * It uses the same pattern of backing fields, setters through setFieldIfDifferent, a shared static
 * table definition, and typed Columns handles bound by InitializeColumns. No column is marked
 * primary and SetMaxnumKey does nothing, so every value, usergroupnum included, comes from the
 * caller. A new object holds 0 in all four fields.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    [System.Serializable()]
    public sealed class obgprivs : Meldanix.Data.DataObject
    {
        #region Private Fields

        /// <summary>
        /// All four values are long and start at 0, since the constructor sets nothing.
        /// </summary>
        private long _usergroupnum;
        private long _userprivilege0;
        private long _userprivilege1;
        private long _userprivilege2;

        #endregion
        #region Table Definition and Override GetTableDefinition

        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Each setter passes its field by reference, with the column name, to setFieldIfDifferent.
        /// That string must stay identical to the one in initTableDef and ColumnNames.
        /// </summary>
        public long usergroupnum
        {
            get
            {
                return this._usergroupnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
            }
        }
        
        public long userprivilege0
        {
            get
            {
                return this._userprivilege0;
            }
            set
            {
                base.setFieldIfDifferent(ref this._userprivilege0, value, "userprivilege0");
            }
        }
        
        public long userprivilege1
        {
            get
            {
                return this._userprivilege1;
            }
            set
            {
                base.setFieldIfDifferent(ref this._userprivilege1, value, "userprivilege1");
            }
        }
        
        public long userprivilege2
        {
            get
            {
                return this._userprivilege2;
            }
            set
            {
                base.setFieldIfDifferent(ref this._userprivilege2, value, "userprivilege2");
            }
        }

        #endregion
        #region TableName

        private static string _tableName;

        /// <summary>
        /// Filled on first read from the class name, which gives "obgprivs", the same text as the
        /// table name passed in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(obgprivs).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region InitializeColumns and internal initTableDef

        /// <summary>
        /// The map action binds each backing field by reference to its typed column from Columns.
        /// It captures this instance, so when the data layer runs it, it works on this object's
        /// fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction( (IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _usergroupnum, obgprivs.Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _userprivilege0, obgprivs.Columns.USERPRIVILEGE0);
                objectMapper.MapColumn(ref _userprivilege1, obgprivs.Columns.USERPRIVILEGE1);
                objectMapper.MapColumn(ref _userprivilege2, obgprivs.Columns.USERPRIVILEGE2);
            });
        }

        /// <summary>
        /// Does nothing, because no key counter is used for this table. A call before an insert
        /// leaves usergroupnum as the caller set it, or 0 if it was never set.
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
        /// Every column is INTEGER, with IsPrimary false and MaxNumKey 0.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition usergroupnum_column = new ColumnDefinition("usergroupnum", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_usergroupnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition userprivilege0_column = new ColumnDefinition("userprivilege0", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_userprivilege0",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition userprivilege1_column = new ColumnDefinition("userprivilege1", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_userprivilege1",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition userprivilege2_column = new ColumnDefinition("userprivilege2", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_userprivilege2",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            #region IndexDefinition

            // The only index covers usergroupnum and is not declared unique, so the definition by
            // itself allows several rows for one group. This index and the table use the TYPE_TEXT
            // space, while the other tables in this namespace use TYPE_NORM.
            IndexDefinition obgprivs1_idx = new IndexDefinition("obgprivs1", new ColumnDefinition[] {
                 usergroupnum_column}, ((Meldanix.Data.DbSpace.TYPE_TEXT)));
            #endregion
            return new TableDefinition("obgprivs", new ColumnDefinition[] {
                    usergroupnum_column,
                    userprivilege0_column,
                    userprivilege1_column,
                    userprivilege2_column}, new IndexDefinition[] {
                    obgprivs1_idx}, ((Meldanix.Data.DbSpace.TYPE_TEXT)), typeof(obgprivs), "dranerel");
        }

        #endregion
        #region Constructors

        public obgprivs()
        {
        }

        #endregion

        #region Columns and ColumnNames

        /// <summary>
        /// Handles resolved by name against _tableDef. All must follow the four single handles,
        /// because static fields initialize in declaration order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn USERPRIVILEGE0 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("userprivilege0", _tableDef);
            public static readonly IntegerColumn USERPRIVILEGE1 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("userprivilege1", _tableDef);
            public static readonly IntegerColumn USERPRIVILEGE2 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("userprivilege2", _tableDef);

            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    Columns.USERGROUPNUM,
                    Columns.USERPRIVILEGE0,
                    Columns.USERPRIVILEGE1,
                    Columns.USERPRIVILEGE2});
        }

        /// <summary>
        /// Constant copies of the column names, for code that needs plain strings.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string USERPRIVILEGE0 = "userprivilege0";
            public const string USERPRIVILEGE1 = "userprivilege1";
            public const string USERPRIVILEGE2 = "userprivilege2";
        }
        #endregion
    }
}
