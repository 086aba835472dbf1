/*
 * Maps the obgsyssettingsgeneral table, which has three integer settings columns and no key or
 * index. It uses the shared pattern: backing fields, setters that go through setFieldIfDifferent,
 * one static table definition, and typed Columns handles bound to the fields in InitializeColumns.
 * SetMaxnumKey does nothing and the constructor sets nothing, so a new object holds 0 in
 * systemoptions, flags and maxexamsearchresults until they are assigned.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    [System.Serializable()]
    public sealed class obgsyssettingsgeneral : Meldanix.Data.DataObject
    {
        #region Private Fields

        /// <summary>
        /// All three are long and start at 0.
        /// </summary>
        private long _systemoptions;
        private long _flags;
        private long _maxexamsearchresults;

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
        /// Each setter passes its field and its column name to setFieldIfDifferent; that name must
        /// stay in step with initTableDef.
        /// </summary>
        public long systemoptions
        {
            get
            {
                return this._systemoptions;
            }
            set
            {
                base.setFieldIfDifferent(ref this._systemoptions, value, "systemoptions");
            }
        }
        
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                base.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        
        public long maxexamsearchresults
        {
            get
            {
                return this._maxexamsearchresults;
            }
            set
            {
                base.setFieldIfDifferent(ref this._maxexamsearchresults, value, "maxexamsearchresults");
            }
        }

        #endregion
        #region TableName

        private static string _tableName;

        /// <summary>
        /// Set on first read to the class name, which matches the table name passed in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(obgsyssettingsgeneral).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region InitializeColumns and internal initTableDef

        /// <summary>
        /// The registered action pairs each field, by reference, with its typed column. It captures
        /// this instance, so it works on this object's fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction( (IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _systemoptions, obgsyssettingsgeneral.Columns.SYSTEMOPTIONS);
                objectMapper.MapColumn(ref _flags, obgsyssettingsgeneral.Columns.FLAGS);
                objectMapper.MapColumn(ref _maxexamsearchresults, obgsyssettingsgeneral.Columns.MAXEXAMSEARCHRESULTS);
            });
        }

        /// <summary>
        /// There is no key column, so nothing is generated; calling this before an insert changes
        /// no field.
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
        /// No column is primary and every MaxNumKey is 0. The empty IndexDefinition array means the
        /// definition declares no index, so nothing in it limits how many rows the table holds.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition systemoptions_column = new ColumnDefinition("systemoptions", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_systemoptions",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition flags_column = new ColumnDefinition("flags", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition maxexamsearchresults_column = new ColumnDefinition("maxexamsearchresults", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_maxexamsearchresults",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            return new TableDefinition("obgsyssettingsgeneral", new ColumnDefinition[] {
                    systemoptions_column,
                    flags_column,
                    maxexamsearchresults_column}, new IndexDefinition[] {
            }, ((Meldanix.Data.DbSpace.TYPE_NORM)), typeof(obgsyssettingsgeneral), "dranerel");
        }

        #endregion
        #region Constructors

        public obgsyssettingsgeneral()
        {
        }

        #endregion

        #region Columns and ColumnNames

        /// <summary>
        /// Handles resolved by name in _tableDef. All is declared last, because static readonly
        /// fields initialize in declaration order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SYSTEMOPTIONS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("systemoptions", _tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn MAXEXAMSEARCHRESULTS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("maxexamsearchresults", _tableDef);

            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    Columns.SYSTEMOPTIONS,
                    Columns.FLAGS,
                    Columns.MAXEXAMSEARCHRESULTS});
        }

        /// <summary>
        /// The same names as constants, for code that needs plain strings.
        /// </summary>
        public static class ColumnNames
        {
            public const string SYSTEMOPTIONS = "systemoptions";
            public const string FLAGS = "flags";
            public const string MAXEXAMSEARCHRESULTS = "maxexamsearchresults";
        }
        #endregion
    }
}
