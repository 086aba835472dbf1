/*
 * Maps rows of the emailalias table onto a serializable object; each row holds a number and the
 * local part and domain of an alias. The static definition from initTableDef drives the Columns
 * entries, InitializeColumns binds the three fields to those entries, and the setters pass changes
 * to setFieldIfDifferent. Unlike the other tables here, it is placed in DbSpace.Data and defines
 * one index, on aliaslocalpart. It has no primary key, so no key is generated.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///     Represents a record in the database table 'emailalias'
    /// </summary>
    [Serializable]
    public sealed class emailalias : DataObject
    {
        #region Columns

        /// <summary>
        /// The entries are created against _tableDef, which the outer type's static initializer
        /// builds before any entry here is read.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EMAILRECIPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILRECIPNUM, _tableDef);
            public static readonly CharColumn ALIASLOCALPART = DatabaseColumn.Create<CharColumn>(ColumnNames.ALIASLOCALPART, _tableDef);
            public static readonly CharColumn ALIASDOMAIN = DatabaseColumn.Create<CharColumn>(ColumnNames.ALIASDOMAIN, _tableDef);
            
            /// <summary>
            /// Lists the same three columns in the same order as the ColumnDefinition array in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                EMAILRECIPNUM,
                ALIASLOCALPART,
                ALIASDOMAIN
            });
        }

        /// <summary>
        /// Each constant matches the column name used in initTableDef and the name the matching
        /// setter passes to setFieldIfDifferent.
        /// </summary>
        public static class ColumnNames
        {
            public const string EMAILRECIPNUM = @"emailrecipnum";
            public const string ALIASLOCALPART = @"aliaslocalpart";
            public const string ALIASDOMAIN = @"aliasdomain";
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Create an EmailAlias in empty state.
        /// </summary>
        public emailalias() { }

        #endregion

        /// <summary>
        /// Gets the TableDefinition that will be used for the object. Will override
        /// whatever it might be in characteristics and can be overridden when calling
        /// Save()
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, the same object for every instance.
            return _tableDef;
        }

        #region Private fields and defaults
        /// <summary>
        /// There is no initializer, so emailrecipnum starts at 0 on a new object; nothing in this
        /// class assigns or checks it.
        /// </summary>
        private long _emailrecipnum;
        private string _aliaslocalpart = Default.ONBASE_DEFAULT_STRING;
        private string _aliasdomain = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Built once by the type initializer and shared by all instances and by the Columns
        /// entries.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Public Properties

        /// <summary>
        /// Represents the database column 'emailrecipnum'.
        /// </summary>
        /// <remarks>
        /// Integer type
        /// </remarks>
        public long emailrecipnum
        {
            get { return _emailrecipnum; }
            set { setFieldIfDifferent(ref _emailrecipnum, value, "emailrecipnum"); }
        }

        /// <summary>
        /// Represents the database column 'aliaslocalpart'.
        /// </summary>
        /// <remarks>
        /// Character type, maximum length
        /// 64. 
        /// </remarks>
        public String aliaslocalpart
        {
            get { return _aliaslocalpart; }
            // The 64-character limit comes from the column definition; no length check is made in
            // this class.
            set { setFieldIfDifferent(ref _aliaslocalpart, value, "aliaslocalpart"); }
        }

        /// <summary>
        /// Represents the database column 'aliasdomain'.
        /// </summary>
        /// <remarks>
        /// Character type, maximum length
        /// 255. 
        /// </remarks>
        public String aliasdomain
        {
            get { return _aliasdomain; }
            set { setFieldIfDifferent(ref _aliasdomain, value, "aliasdomain"); }
        }

        #endregion

        #region Public Accessors

        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // typeof(emailalias).Name yields the class name, which equals the table name
                    // given in initTableDef, and it is stored after the first call.
                    _tableName = typeof(emailalias).Name;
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
            // Binds the three fields by reference to their Columns entries, in definition order,
            // so the mapper fills the fields directly.
            builder.SetMapAction(objectMapper =>
                       {
                           objectMapper.MapColumn(ref _emailrecipnum, emailalias.Columns.EMAILRECIPNUM);
                           objectMapper.MapColumn(ref _aliaslocalpart, emailalias.Columns.ALIASLOCALPART);
                           objectMapper.MapColumn(ref _aliasdomain, emailalias.Columns.ALIASDOMAIN);
                       });
        }
        /// <summary>
        /// Empty because none of the three columns is primary or carries a MaxNumKey, so there is
        /// no key to assign.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Definition of emailalias
        /// </summary>
        #region TableDefn emailalias
        internal static TableDefinition initTableDef()
        {
            // The columns are held in a local array so the index can reuse the same
            // ColumnDefinition instance. columns[1] is aliaslocalpart, so reordering this array
            // changes which column is indexed.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                        new ColumnDefinition(
                            "emailrecipnum",
                            DataType.Integer) { Property = "_emailrecipnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "aliaslocalpart",
                            DataType.Char,
                            64) { Property = "_aliaslocalpart", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "aliasdomain",
                            DataType.Char,
                            255) { Property = "_aliasdomain", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }

                    };
            // One index, named emailalias1, covers aliaslocalpart alone. Both the index and the
            // table are placed in DbSpace.Data.
            TableDefinition defn =
                new TableDefinition(
                    "emailalias",
                    columns,
                    new IndexDefinition[] {
                        new IndexDefinition(
                            "emailalias1",
                            new ColumnDefinition[] { columns[1] },
                            DbSpace.Data)
                    },
                    DbSpace.Data,
                    typeof(emailalias),
                    "dranerel")
                ;
            return defn;
        }
        #endregion TableDefn
    }
}
