/*
 * Maps one row of the actionlist table, a numeric key plus three text columns, onto an object in
 * the same way as action. A table definition is built once and shared, and column objects are
 * created against it. InitializeColumns binds each field by reference, and the properties write
 * through setFieldIfDifferent. Unlike action, SetMaxnumKey is empty and the key column's MaxNumKey
 * is 0. No key is generated here, so actionlistnum keeps whatever value it is given, which is 0 on
 * a new object.
 */
using System;
using System.IO;

using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;
namespace FenteLor
{
    /// <summary>
    /// ActionList class. Inherits from Meldanix.Data.DataObject.
    /// </summary>
    [Serializable]
    public sealed class actionlist : DataObject
    {
        #region Fields

        /// <summary>
        /// Primary key. Nothing in this class assigns it, so it stays 0 until it is set through the
        /// property or loaded from a row.
        /// </summary>
        private long _actionlistnum;
        private string _actionlistname = Default.ONBASE_DEFAULT_STRING;
        private string _actionlistdesc = Default.ONBASE_DEFAULT_STRING;
        private string _actionlisthelp = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Built once when the type initializes and shared by every instance and by every Columns
        /// entry.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        #endregion

        // Table Definition Methods

        #region Methods
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion // Methods


        // Column definition objects
        #region Definition Class
        public static class Columns
        {

            /// <summary>
            /// Reading _tableDef from this nested type first runs actionlist's initializer, so the
            /// four column objects are built against a finished definition.
            /// </summary>
            public static readonly IntegerColumn ACTIONLISTNUM = DatabaseColumn.Create<IntegerColumn>("actionlistnum", _tableDef);
            public static readonly CharColumn ACTIONLISTNAME = DatabaseColumn.Create<CharColumn>("actionlistname", _tableDef);
            public static readonly CharColumn ACTIONLISTDESC = DatabaseColumn.Create<CharColumn>("actionlistdesc", _tableDef);
            public static readonly CharColumn ACTIONLISTHELP = DatabaseColumn.Create<CharColumn>("actionlisthelp", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                                                                          {
                                                                            ACTIONLISTNUM
                                                                          , ACTIONLISTNAME
                                                                          , ACTIONLISTDESC
                                                                          , ACTIONLISTHELP
                                                                          });

        }

        /// <summary>
        /// Constant copies of the four names. They must stay equal to the strings in Columns and
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string ACTIONLISTNUM = "actionlistnum";
            public const string ACTIONLISTNAME = "actionlistname";
            public const string ACTIONLISTDESC = "actionlistdesc";
            public const string ACTIONLISTHELP = "actionlisthelp";

        }


        #endregion // Definition Class

        #region Properties
        /// <summary>
        /// Setters pass the field by reference, with the property name, to setFieldIfDifferent
        /// instead of assigning it.
        /// </summary>
        public Int64 actionlistnum
        {
            get { return _actionlistnum; }
            set { setFieldIfDifferent(ref _actionlistnum, value, nameof(actionlistnum)); }
        }

        public string actionlistname
        {
            get { return _actionlistname; }
            set { setFieldIfDifferent(ref _actionlistname, value, nameof(actionlistname)); }
        }

        public string actionlistdesc
        {
            get { return _actionlistdesc; }
            set { setFieldIfDifferent(ref _actionlistdesc, value, nameof(actionlistdesc)); }
        }

        public string actionlisthelp
        {
            get { return _actionlisthelp; }
            set { setFieldIfDifferent(ref _actionlisthelp, value, nameof(actionlisthelp)); }
        }

        private static string _tableName;

        public static string TableName
        {
            get
            {
                // Yields "actionlist", matching the table name string passed in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(actionlist).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each field by ref to its column, in the same order as Columns.All and the
            // column array in initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _actionlistnum, Columns.ACTIONLISTNUM);
                objectMapper.MapColumn(ref _actionlistname, Columns.ACTIONLISTNAME);
                objectMapper.MapColumn(ref _actionlistdesc, Columns.ACTIONLISTDESC);
                objectMapper.MapColumn(ref _actionlisthelp, Columns.ACTIONLISTHELP);
            });
        }

        /// <summary>
        /// Left empty, so a new actionlist with actionlistnum 0 still has 0 after this call. The
        /// caller has to set the key itself.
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
        /// Builds four column definitions with the key first. The CHAR lengths 50, 80 and 250 are
        /// the same as those of action's name, description and help columns.
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            ColumnDefinition col0 = new ColumnDefinition("actionlistnum", DataType.INTEGER);
            col0.Property = "_actionlistnum";
            col0.IsPrimary = true;
            col0.IsIdentity = false;
            col0.MaxNumKey = 0;
            ColumnDefinition col1 = new ColumnDefinition("actionlistname", DataType.CHAR, Convert.ToInt64(50));
            col1.Property = "_actionlistname";
            col1.IsPrimary = false;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;
            ColumnDefinition col2 = new ColumnDefinition("actionlistdesc", DataType.CHAR, Convert.ToInt64(80));
            col2.Property = "_actionlistdesc";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;
            ColumnDefinition col3 = new ColumnDefinition("actionlisthelp", DataType.CHAR, Convert.ToInt64(250));
            col3.Property = "_actionlisthelp";
            col3.IsPrimary = false;
            col3.IsIdentity = false;
            col3.MaxNumKey = 0;

            // Index actionlist1 covers the key column alone and is placed in DbSpace.DATA, like
            // the table.
            IndexDefinition index0 = new IndexDefinition("actionlist1", new ColumnDefinition[] { col0 }, DbSpace.DATA);
            return new TableDefinition("actionlist", new ColumnDefinition[] { col0, col1, col2,
                col3 },
                new IndexDefinition[] { index0 }, DbSpace.DATA, typeof(actionlist), "dranerel");
        }
        #endregion // Properties

    } // End actionlist CLASS
}
