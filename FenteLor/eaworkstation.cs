/*
 * Maps rows of the eaworkstation table onto a serializable object with five columns: a name, two
 * password strings, a last-logon time and a status number. One static TableDefinition built by
 * initTableDef describes the columns, and the nested Columns entries are created against it.
 * InitializeColumns binds each private field to its entry, and each property setter passes changes
 * to setFieldIfDifferent along with the column name. No column is primary, so SetMaxnumKey does
 * nothing and no key is generated for this table.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///     Represents a record in the database table 'eaworkstation'
    /// </summary>
    [Serializable]
    public sealed class eaworkstation : DataObject
    {
        #region Columns

        /// <summary>
        /// Each entry pairs a ColumnNames constant with the shared _tableDef. Reading any entry
        /// first runs the outer class's static initializer, so the definition is already built when
        /// Create uses it.
        /// </summary>
        public static class Columns
        {
            public static readonly CharColumn REGISTERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.REGISTERNAME, _tableDef);
            public static readonly CharColumn REGISTERPWD = DatabaseColumn.Create<CharColumn>(ColumnNames.REGISTERPWD, _tableDef);
            public static readonly DateTimeColumn LASTLOGON = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTLOGON, _tableDef);
            public static readonly IntegerColumn REGISTERSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REGISTERSTATUS, _tableDef);
            public static readonly CharColumn OLDREGISTERPWD = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDREGISTERPWD, _tableDef);
            
            /// <summary>
            /// All lists the five columns in the same order as initTableDef. A new table column has
            /// to be added here, in Columns, in ColumnNames, in InitializeColumns and in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                REGISTERNAME,
                REGISTERPWD,
                LASTLOGON,
                REGISTERSTATUS,
                OLDREGISTERPWD
            });
        }

        /// <summary>
        /// Each constant is spelled exactly like the name given to its ColumnDefinition in
        /// initTableDef and like the string the matching property passes to setFieldIfDifferent.
        /// </summary>
        public static class ColumnNames
        {
            public const string REGISTERNAME = @"registername";
            public const string REGISTERPWD = @"registerpwd";
            public const string LASTLOGON = @"lastlogon";
            public const string REGISTERSTATUS = @"registerstatus";
            public const string OLDREGISTERPWD = @"oldregisterpwd";
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Create an EAWorkstation in empty state.
        /// </summary>
        public eaworkstation() { }

        #endregion

        /// <summary>
        /// Gets the TableDefinition that will be used for the object. Will override
        /// whatever it might be in characteristics and can be overridden when calling
        /// Save()
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the single static instance, so every eaworkstation object hands out the same
            // definition.
            return _tableDef;
        }

        #region Private fields and defaults
        /// <summary>
        /// The string and date fields start at the shared defaults from Default rather than null,
        /// so a new object reads those values until it is loaded or assigned.
        /// </summary>
        private string _registername = Default.ONBASE_DEFAULT_STRING;
        private string _registerpwd = Default.ONBASE_DEFAULT_STRING;
        private DateTime _lastlogon = Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// There is no initializer, so a new record has registerstatus 0. This long backs a
        /// DataType.Integer column.
        /// </summary>
        private long _registerstatus;
        private string _oldregisterpwd = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Built once when the type is initialized and shared by every instance and by each Columns
        /// entry.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Public Properties

        /// <summary>
        /// Represents the database column 'registername'.
        /// </summary>
        /// <remarks>
        /// Character type, maximum length
        /// 80. 
        /// </remarks>
        public String registername
        {
            get { return _registername; }
            // The setter does not assign the field directly; it hands the field by reference, the
            // new value and the column name to setFieldIfDifferent. The name must stay equal to
            // ColumnNames.REGISTERNAME.
            set { setFieldIfDifferent(ref _registername, value, "registername"); }
        }

        /// <summary>
        /// Represents the database column 'registerpwd'.
        /// </summary>
        /// <remarks>
        /// Character type, maximum length
        /// 255. 
        /// </remarks>
        public String registerpwd
        {
            get { return _registerpwd; }
            set { setFieldIfDifferent(ref _registerpwd, value, "registerpwd"); }
        }

        /// <summary>
        /// Represents the database column 'lastlogon'.
        /// </summary>
        /// <remarks>
        /// DateTime type
        /// </remarks>
        public DateTime lastlogon
        {
            get { return _lastlogon; }
            set { setFieldIfDifferent(ref _lastlogon, value, "lastlogon"); }
        }

        /// <summary>
        /// Represents the database column 'registerstatus'.
        /// </summary>
        /// <remarks>
        /// Integer type
        /// </remarks>
        public long registerstatus
        {
            get { return _registerstatus; }
            // Any long is accepted here; this class makes no range check on the status value.
            set { setFieldIfDifferent(ref _registerstatus, value, "registerstatus"); }
        }

        /// <summary>
        /// Represents the database column 'oldregisterpwd'.
        /// </summary>
        /// <remarks>
        /// Character type, maximum length
        /// 255. 
        /// </remarks>
        public String oldregisterpwd
        {
            get { return _oldregisterpwd; }
            set { setFieldIfDifferent(ref _oldregisterpwd, value, "oldregisterpwd"); }
        }

        #endregion

        #region Public Accessors

        public static string TableName
        {
            get
            {
                // Built on first use from the class name, which is the same string as the table
                // name in initTableDef. If two threads race here, each stores that same string, so
                // the returned value does not change.
                if (null == _tableName)
                {
                    _tableName = typeof(eaworkstation).Name;
                }
                return _tableName;
            }
        }

        #region Private fields

        private static string _tableName;
        #endregion Private fields
        #endregion Public Accessors

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action gives the mapper each private field by reference, so values move to
            // and from the fields without going through the property setters. The five calls
            // follow the column order of initTableDef.
            builder.SetMapAction(objectMapper =>
                       {
                           objectMapper.MapColumn(ref _registername, eaworkstation.Columns.REGISTERNAME);
                           objectMapper.MapColumn(ref _registerpwd, eaworkstation.Columns.REGISTERPWD);
                           objectMapper.MapColumn(ref _lastlogon, eaworkstation.Columns.LASTLOGON);
                           objectMapper.MapColumn(ref _registerstatus, eaworkstation.Columns.REGISTERSTATUS);
                           objectMapper.MapColumn(ref _oldregisterpwd, eaworkstation.Columns.OLDREGISTERPWD);
                       });
        }
        /// <summary>
        /// Left empty because no column in initTableDef is primary or has a nonzero MaxNumKey, so
        /// there is no key field to fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Definition of eaworkstation
        /// </summary>
        #region TableDefn eaworkstation
        internal static TableDefinition initTableDef()
        {
            // Property holds each backing field's name exactly as declared, so renaming a field
            // needs the same change here. The lengths 80 and 255 match the property remarks, and
            // the empty index array defines no index on this table.
            TableDefinition defn =
                new TableDefinition(
                    "eaworkstation",
                    new ColumnDefinition[] {
                        new ColumnDefinition(
                            "registername",
                            DataType.Char,
                            80) { Property = "_registername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "registerpwd",
                            DataType.Char,
                            255) { Property = "_registerpwd", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "lastlogon",
                            DataType.DateTime) { Property = "_lastlogon", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "registerstatus",
                            DataType.Integer) { Property = "_registerstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "oldregisterpwd",
                            DataType.Char,
                            255) { Property = "_oldregisterpwd", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }

                    },
                    new IndexDefinition[] {
                    },
                    DbSpace.Primary,
                    typeof(eaworkstation),
                    "dranerel")
                ;
            return defn;
        }
        #endregion TableDefn
    }
}
