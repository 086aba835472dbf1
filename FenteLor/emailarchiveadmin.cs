/*
 * Maps rows of the emailarchiveadmin table onto a serializable object with a root path, a
 * notification string and four integer settings. One static TableDefinition from initTableDef is
 * shared by all instances, and the Columns entries are built against it. InitializeColumns binds
 * the six private fields to those entries, and each setter passes changes to setFieldIfDifferent
 * with its column name. No column is primary, so SetMaxnumKey does nothing.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///     Represents a record in the database table 'emailarchiveadmin'
    /// </summary>
    [Serializable]
    public sealed class emailarchiveadmin : DataObject
    {
        #region Columns

        /// <summary>
        /// The entries pair ColumnNames constants with _tableDef. The outer type's static
        /// initializer builds that definition before any entry is read.
        /// </summary>
        public static class Columns
        {
            public static readonly CharColumn EMAILROOTPATH = DatabaseColumn.Create<CharColumn>(ColumnNames.EMAILROOTPATH, _tableDef);
            public static readonly IntegerColumn EMAILMINSPACE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILMINSPACE, _tableDef);
            public static readonly IntegerColumn EMAILMAXHITS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILMAXHITS, _tableDef);
            public static readonly CharColumn LICENSENOTIFY = DatabaseColumn.Create<CharColumn>(ColumnNames.LICENSENOTIFY, _tableDef);
            public static readonly IntegerColumn EMAILRETPERIOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILRETPERIOD, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            
            /// <summary>
            /// Lists the six columns in the order used by initTableDef and InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                EMAILROOTPATH,
                EMAILMINSPACE,
                EMAILMAXHITS,
                LICENSENOTIFY,
                EMAILRETPERIOD,
                FLAGS
            });
        }

        /// <summary>
        /// Each constant must stay equal to its column name in initTableDef and to the string the
        /// matching setter passes to setFieldIfDifferent.
        /// </summary>
        public static class ColumnNames
        {
            public const string EMAILROOTPATH = @"emailrootpath";
            public const string EMAILMINSPACE = @"emailminspace";
            public const string EMAILMAXHITS = @"emailmaxhits";
            public const string LICENSENOTIFY = @"licensenotify";
            public const string EMAILRETPERIOD = @"emailretperiod";
            public const string FLAGS = @"flags";
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Create an EmailArchiveAdmin in empty state.
        /// </summary>
        public emailarchiveadmin() { }

        #endregion

        /// <summary>
        /// Gets the TableDefinition that will be used for the object. Will override
        /// whatever it might be in characteristics and can be overridden when calling
        /// Save()
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the single static definition shared by every instance.
            return _tableDef;
        }

        #region Private fields and defaults
        /// <summary>
        /// The two string fields start at the shared default string rather than null.
        /// </summary>
        private string _emailrootpath = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The four long fields have no initializer, so each starts at 0 on a new object.
        /// </summary>
        private long _emailminspace;
        private long _emailmaxhits;
        private string _licensenotify = Default.ONBASE_DEFAULT_STRING;
        private long _emailretperiod;
        /// <summary>
        /// flags is one long backing a DataType.Integer column; this class defines no named bits or
        /// values for it.
        /// </summary>
        private long _flags;

        /// <summary>
        /// Built once by the type initializer and used both by GetTableDefinition and by every
        /// Columns entry.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Public Properties

        /// <summary>
        /// Represents the database column 'emailrootpath'.
        /// </summary>
        /// <remarks>
        /// Character type, maximum length
        /// 255. 
        /// </remarks>
        public String emailrootpath
        {
            get { return _emailrootpath; }
            // The setter hands the field by reference, the value and the column name to
            // setFieldIfDifferent. The 255-character limit is not checked in this class.
            set { setFieldIfDifferent(ref _emailrootpath, value, "emailrootpath"); }
        }

        /// <summary>
        /// Represents the database column 'emailminspace'.
        /// </summary>
        /// <remarks>
        /// Integer type
        /// </remarks>
        public long emailminspace
        {
            get { return _emailminspace; }
            // Any long is accepted; this class checks no range for the integer settings.
            set { setFieldIfDifferent(ref _emailminspace, value, "emailminspace"); }
        }

        /// <summary>
        /// Represents the database column 'emailmaxhits'.
        /// </summary>
        /// <remarks>
        /// Integer type
        /// </remarks>
        public long emailmaxhits
        {
            get { return _emailmaxhits; }
            set { setFieldIfDifferent(ref _emailmaxhits, value, "emailmaxhits"); }
        }

        /// <summary>
        /// Represents the database column 'licensenotify'.
        /// </summary>
        /// <remarks>
        /// Character type, maximum length
        /// 255. 
        /// </remarks>
        public String licensenotify
        {
            get { return _licensenotify; }
            set { setFieldIfDifferent(ref _licensenotify, value, "licensenotify"); }
        }

        /// <summary>
        /// Represents the database column 'emailretperiod'.
        /// </summary>
        /// <remarks>
        /// Integer type
        /// </remarks>
        public long emailretperiod
        {
            get { return _emailretperiod; }
            set { setFieldIfDifferent(ref _emailretperiod, value, "emailretperiod"); }
        }

        /// <summary>
        /// Represents the database column 'flags'.
        /// </summary>
        /// <remarks>
        /// Integer type
        /// </remarks>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        #endregion

        #region Public Accessors

        public static string TableName
        {
            get
            {
                // Computed on first read from the class name, which equals the table name in
                // initTableDef. Concurrent first reads each store the same string.
                if (null == _tableName)
                {
                    _tableName = typeof(emailarchiveadmin).Name;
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
            // Binds the six fields by reference to their Columns entries, so the mapper writes the
            // fields directly. The order follows initTableDef.
            builder.SetMapAction(objectMapper =>
                       {
                           objectMapper.MapColumn(ref _emailrootpath, emailarchiveadmin.Columns.EMAILROOTPATH);
                           objectMapper.MapColumn(ref _emailminspace, emailarchiveadmin.Columns.EMAILMINSPACE);
                           objectMapper.MapColumn(ref _emailmaxhits, emailarchiveadmin.Columns.EMAILMAXHITS);
                           objectMapper.MapColumn(ref _licensenotify, emailarchiveadmin.Columns.LICENSENOTIFY);
                           objectMapper.MapColumn(ref _emailretperiod, emailarchiveadmin.Columns.EMAILRETPERIOD);
                           objectMapper.MapColumn(ref _flags, emailarchiveadmin.Columns.FLAGS);
                       });
        }
        /// <summary>
        /// Left empty because no column here is primary or has a nonzero MaxNumKey, so there is no
        /// key to generate.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false on every instance; this type has no key column for any special
            // generation to act on.
            get { return false; }
        }

        /// <summary>
        /// Definition of emailarchiveadmin
        /// </summary>
        #region TableDefn emailarchiveadmin
        internal static TableDefinition initTableDef()
        {
            // Property holds each backing field's name exactly as declared, so a field rename
            // needs the same change here. The two char columns are 255 wide and the other four are
            // Integer. No indexes are defined, and the table is placed in DbSpace.Primary.
            TableDefinition defn =
                new TableDefinition(
                    "emailarchiveadmin",
                    new ColumnDefinition[] {
                        new ColumnDefinition(
                            "emailrootpath",
                            DataType.Char,
                            255) { Property = "_emailrootpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "emailminspace",
                            DataType.Integer) { Property = "_emailminspace", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "emailmaxhits",
                            DataType.Integer) { Property = "_emailmaxhits", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "licensenotify",
                            DataType.Char,
                            255) { Property = "_licensenotify", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "emailretperiod",
                            DataType.Integer) { Property = "_emailretperiod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "flags",
                            DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }

                    },
                    new IndexDefinition[] {
                    },
                    DbSpace.Primary,
                    typeof(emailarchiveadmin),
                    "dranerel")
                ;
            return defn;
        }
        #endregion TableDefn
    }
}
