/*
 * Maps rows of the stmtserveropts table onto objects. Seventeen private fields hold the column
 * values, fifteen of them long and two strings; the properties read them and send writes through
 * the base class's setFieldIfDifferent, and InitializeColumns hands every field by reference to
 * the column mapper. initTableDef builds the shared static table definition when the type is
 * initialized, and the nested Columns class creates its column objects against that definition. No
 * column here is marked primary, no index is declared and SetMaxnumKey assigns nothing, so no
 * field is filled in by key generation.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// This class wraps all interaction with the stmtserveropts table.
    /// </summary>
    [Serializable()]
    public sealed class stmtserveropts : DataObject
    {

        #region GetTableDefinition
            
        /// <summary>
        /// Hands back the one static definition, so all instances share the same TableDefinition
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Strongly Typed Properties

        #region faxretry
        /// <summary>
        /// Gets and sets the faxretry property.
        /// </summary>
        public long faxretry
        {
            get { return _faxretry; }
            // The third argument, "faxretry", is the same text as ColumnNames.FAXRETRY and the
            // column name in initTableDef. The compiler doesn't tie these strings together, so a
            // rename has to update each of them.
            set { base.setFieldIfDifferent(ref _faxretry, value, "faxretry"); }
        }
        /// <summary>
        /// Every long field in this class starts at 0, and nothing here sets it otherwise, so an
        /// object that is neither assigned nor mapped reports 0.
        /// </summary>
        private long _faxretry = default(long);
        #endregion
        #region faxduration
        /// <summary>
        /// Gets and sets the faxduration property.
        /// </summary>
        public long faxduration
        {
            get { return _faxduration; }
            // The name text must stay equal to ColumnNames.FAXDURATION.
            set { base.setFieldIfDifferent(ref _faxduration, value, "faxduration"); }
        }
        private long _faxduration = default(long);
        #endregion
        #region faxtimeout
        /// <summary>
        /// Gets and sets the faxtimeout property.
        /// </summary>
        public long faxtimeout
        {
            get { return _faxtimeout; }
            // faxretry, faxduration and faxtimeout are independent longs. No code in this class
            // checks a range or relates one to another, so a negative or zero value is passed on
            // to setFieldIfDifferent unchanged.
            set { base.setFieldIfDifferent(ref _faxtimeout, value, "faxtimeout"); }
        }
        private long _faxtimeout = default(long);
        #endregion
        #region notifyretry
        /// <summary>
        /// Gets and sets the notifyretry property.
        /// </summary>
        public long notifyretry
        {
            get { return _notifyretry; }
            // The name text must stay equal to ColumnNames.NOTIFYRETRY.
            set { base.setFieldIfDifferent(ref _notifyretry, value, "notifyretry"); }
        }
        private long _notifyretry = default(long);
        #endregion
        #region notifyduration
        /// <summary>
        /// Gets and sets the notifyduration property.
        /// </summary>
        public long notifyduration
        {
            get { return _notifyduration; }
            // notifyduration is linked to notifyretry only by name; the class keeps no rule
            // between the two values.
            set { base.setFieldIfDifferent(ref _notifyduration, value, "notifyduration"); }
        }
        private long _notifyduration = default(long);
        #endregion
        #region emailretry
        /// <summary>
        /// Gets and sets the emailretry property.
        /// </summary>
        public long emailretry
        {
            get { return _emailretry; }
            // The name text must stay equal to ColumnNames.EMAILRETRY.
            set { base.setFieldIfDifferent(ref _emailretry, value, "emailretry"); }
        }
        private long _emailretry = default(long);
        #endregion
        #region emailduration
        /// <summary>
        /// Gets and sets the emailduration property.
        /// </summary>
        public long emailduration
        {
            get { return _emailduration; }
            // As with the fax and notify values, emailretry and emailduration are stored as given,
            // with no range check in this class.
            set { base.setFieldIfDifferent(ref _emailduration, value, "emailduration"); }
        }
        private long _emailduration = default(long);
        #endregion
        #region distsourcekeynum
        /// <summary>
        /// Gets and sets the distsourcekeynum property.
        /// </summary>
        public long distsourcekeynum
        {
            get { return _distsourcekeynum; }
            // The keynum fields are plain long columns here. None is primary or has a nonzero
            // MaxNumKey, and SetMaxnumKey doesn't fill them, so any value must come from a caller
            // or from the mapper.
            set { base.setFieldIfDifferent(ref _distsourcekeynum, value, "distsourcekeynum"); }
        }
        private long _distsourcekeynum = default(long);
        #endregion
        #region stmtrecipkeynum
        /// <summary>
        /// Gets and sets the stmtrecipkeynum property.
        /// </summary>
        public long stmtrecipkeynum
        {
            get { return _stmtrecipkeynum; }
            // The name text must stay equal to ColumnNames.STMTRECIPKEYNUM.
            set { base.setFieldIfDifferent(ref _stmtrecipkeynum, value, "stmtrecipkeynum"); }
        }
        private long _stmtrecipkeynum = default(long);
        #endregion
        #region autocdtrankeynum
        /// <summary>
        /// Gets and sets the autocdtrankeynum property.
        /// </summary>
        public long autocdtrankeynum
        {
            get { return _autocdtrankeynum; }
            // The name text must stay equal to ColumnNames.AUTOCDTRANKEYNUM.
            set { base.setFieldIfDifferent(ref _autocdtrankeynum, value, "autocdtrankeynum"); }
        }
        private long _autocdtrankeynum = default(long);
        #endregion
        #region distrecorditnum
        /// <summary>
        /// Gets and sets the distrecorditnum property.
        /// </summary>
        public long distrecorditnum
        {
            get { return _distrecorditnum; }
            // The itnum fields are likewise ordinary INTEGER columns; the table declares no index
            // on them or on any other column.
            set { base.setFieldIfDifferent(ref _distrecorditnum, value, "distrecorditnum"); }
        }
        private long _distrecorditnum = default(long);
        #endregion
        #region distcddocitnum
        /// <summary>
        /// Gets and sets the distcddocitnum property.
        /// </summary>
        public long distcddocitnum
        {
            get { return _distcddocitnum; }
            // The name text must stay equal to ColumnNames.DISTCDDOCITNUM.
            set { base.setFieldIfDifferent(ref _distcddocitnum, value, "distcddocitnum"); }
        }
        private long _distcddocitnum = default(long);
        #endregion
        #region flags
        /// <summary>
        /// Gets and sets the flags property.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            // flags is stored as a plain long; no bits in it are defined or tested in this class.
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        private long _flags = default(long);
        #endregion
        #region distnotifyitnum
        /// <summary>
        /// Gets and sets the distnotifyitnum property.
        /// </summary>
        public long distnotifyitnum
        {
            get { return _distnotifyitnum; }
            // The name text must stay equal to ColumnNames.DISTNOTIFYITNUM.
            set { base.setFieldIfDifferent(ref _distnotifyitnum, value, "distnotifyitnum"); }
        }
        private long _distnotifyitnum = default(long);
        #endregion
        #region viewstatuskeynum
        /// <summary>
        /// Gets and sets the viewstatuskeynum property.
        /// </summary>
        public long viewstatuskeynum
        {
            get { return _viewstatuskeynum; }
            // The name text must stay equal to ColumnNames.VIEWSTATUSKEYNUM.
            set { base.setFieldIfDifferent(ref _viewstatuskeynum, value, "viewstatuskeynum"); }
        }
        private long _viewstatuskeynum = default(long);
        #endregion
        #region emailfolder
        /// <summary>
        /// Gets and sets the emailfolder property.
        /// </summary>
        public string emailfolder
        {
            get { return _emailfolder; }
            // emailfolder is declared in initTableDef as CHAR with length 100, shorter than the
            // 250 given to messengerurl. Nothing in this class checks the length before the value
            // is handed on.
            set { base.setFieldIfDifferent(ref _emailfolder, value, "emailfolder"); }
        }
        /// <summary>
        /// Both string fields begin at Default.ONBASE_DEFAULT_STRING rather than null.
        /// </summary>
        private string _emailfolder = Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region messengerurl
        /// <summary>
        /// Gets and sets the messengerurl property.
        /// </summary>
        public string messengerurl
        {
            get { return _messengerurl; }
            // The name text must stay equal to ColumnNames.MESSENGERURL; the column is CHAR with
            // length 250.
            set { base.setFieldIfDifferent(ref _messengerurl, value, "messengerurl"); }
        }
        private string _messengerurl = Default.ONBASE_DEFAULT_STRING;
        #endregion
        #endregion

        #region InitializeColumns

        /// <summary>
        /// Registers a mapping callback rather than copying values itself. The lambda captures this
        /// instance and gives the mapper each field by reference, so the mapper can read and write
        /// the private fields directly.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // The mapping order follows the Columns fields and the columns array in
                // initTableDef, from faxretry through messengerurl; a new column belongs in the
                // same position in all three lists.
                objectMapper.MapColumn(ref _faxretry, Columns.FAXRETRY);
                objectMapper.MapColumn(ref _faxduration, Columns.FAXDURATION);
                objectMapper.MapColumn(ref _faxtimeout, Columns.FAXTIMEOUT);
                objectMapper.MapColumn(ref _notifyretry, Columns.NOTIFYRETRY);
                objectMapper.MapColumn(ref _notifyduration, Columns.NOTIFYDURATION);
                objectMapper.MapColumn(ref _emailretry, Columns.EMAILRETRY);
                objectMapper.MapColumn(ref _emailduration, Columns.EMAILDURATION);
                objectMapper.MapColumn(ref _distsourcekeynum, Columns.DISTSOURCEKEYNUM);
                objectMapper.MapColumn(ref _stmtrecipkeynum, Columns.STMTRECIPKEYNUM);
                objectMapper.MapColumn(ref _autocdtrankeynum, Columns.AUTOCDTRANKEYNUM);
                objectMapper.MapColumn(ref _distrecorditnum, Columns.DISTRECORDITNUM);
                objectMapper.MapColumn(ref _distcddocitnum, Columns.DISTCDDOCITNUM);
                // flags sits between distcddocitnum and distnotifyitnum here, matching its place
                // in Columns.All and the columns array.
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _distnotifyitnum, Columns.DISTNOTIFYITNUM);
                objectMapper.MapColumn(ref _viewstatuskeynum, Columns.VIEWSTATUSKEYNUM);
                // The two string fields come last and pair with CharColumn objects; every earlier
                // field pairs with an IntegerColumn.
                objectMapper.MapColumn(ref _emailfolder, Columns.EMAILFOLDER);
                objectMapper.MapColumn(ref _messengerurl, Columns.MESSENGERURL);
            });
        }

        #endregion

        #region Columns
        /// <summary>
        /// Each column object is created from _tableDef, so the first touch of any member runs the
        /// outer class's static initializer and initTableDef beforehand. initTableDef must not read
        /// these fields, or Columns would be initialized while _tableDef is still null.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column is created from the same name text that initTableDef uses for the
            /// matching ColumnDefinition.
            /// </summary>
            public static readonly IntegerColumn FAXRETRY = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("faxretry", _tableDef);
            public static readonly IntegerColumn FAXDURATION = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("faxduration", _tableDef);
            public static readonly IntegerColumn FAXTIMEOUT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("faxtimeout", _tableDef);
            public static readonly IntegerColumn NOTIFYRETRY = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("notifyretry", _tableDef);
            public static readonly IntegerColumn NOTIFYDURATION = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("notifyduration", _tableDef);
            public static readonly IntegerColumn EMAILRETRY = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("emailretry", _tableDef);
            public static readonly IntegerColumn EMAILDURATION = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("emailduration", _tableDef);
            public static readonly IntegerColumn DISTSOURCEKEYNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("distsourcekeynum", _tableDef);
            public static readonly IntegerColumn STMTRECIPKEYNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("stmtrecipkeynum", _tableDef);
            public static readonly IntegerColumn AUTOCDTRANKEYNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("autocdtrankeynum", _tableDef);
            public static readonly IntegerColumn DISTRECORDITNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("distrecorditnum", _tableDef);
            public static readonly IntegerColumn DISTCDDOCITNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("distcddocitnum", _tableDef);
            public static readonly IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn DISTNOTIFYITNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("distnotifyitnum", _tableDef);
            public static readonly IntegerColumn VIEWSTATUSKEYNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("viewstatuskeynum", _tableDef);
            public static readonly CharColumn EMAILFOLDER = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("emailfolder", _tableDef);
            public static readonly CharColumn MESSENGERURL = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("messengerurl", _tableDef);
            /// <summary>
            /// All lists the seventeen columns in the table's declared order; a column added to the
            /// table has to be added here too.
            /// </summary>
            public static readonly AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] 
                              { FAXRETRY, FAXDURATION, FAXTIMEOUT, NOTIFYRETRY, NOTIFYDURATION, EMAILRETRY, EMAILDURATION, DISTSOURCEKEYNUM, STMTRECIPKEYNUM, AUTOCDTRANKEYNUM, DISTRECORDITNUM, DISTCDDOCITNUM, FLAGS, DISTNOTIFYITNUM, VIEWSTATUSKEYNUM, EMAILFOLDER, MESSENGERURL });
        }
        #endregion

        #region ColumnNames
        /// <summary>
        /// Each value equals the name text passed to the matching property setter, for code that
        /// needs a property name as a string.
        /// </summary>
        public static class ColumnNames
        {
            #region FAXRETRY
            /// <summary>
            ///  Property Name for the faxretry column.
            /// </summary>
            public const string FAXRETRY = "faxretry";
            #endregion
            #region FAXDURATION
            /// <summary>
            ///  Property Name for the faxduration column.
            /// </summary>
            public const string FAXDURATION = "faxduration";
            #endregion
            #region FAXTIMEOUT
            /// <summary>
            ///  Property Name for the faxtimeout column.
            /// </summary>
            public const string FAXTIMEOUT = "faxtimeout";
            #endregion
            #region NOTIFYRETRY
            /// <summary>
            ///  Property Name for the notifyretry column.
            /// </summary>
            public const string NOTIFYRETRY = "notifyretry";
            #endregion
            #region NOTIFYDURATION
            /// <summary>
            ///  Property Name for the notifyduration column.
            /// </summary>
            public const string NOTIFYDURATION = "notifyduration";
            #endregion
            #region EMAILRETRY
            /// <summary>
            ///  Property Name for the emailretry column.
            /// </summary>
            public const string EMAILRETRY = "emailretry";
            #endregion
            #region EMAILDURATION
            /// <summary>
            ///  Property Name for the emailduration column.
            /// </summary>
            public const string EMAILDURATION = "emailduration";
            #endregion
            #region DISTSOURCEKEYNUM
            /// <summary>
            ///  Property Name for the distsourcekeynum column.
            /// </summary>
            public const string DISTSOURCEKEYNUM = "distsourcekeynum";
            #endregion
            #region STMTRECIPKEYNUM
            /// <summary>
            ///  Property Name for the stmtrecipkeynum column.
            /// </summary>
            public const string STMTRECIPKEYNUM = "stmtrecipkeynum";
            #endregion
            #region AUTOCDTRANKEYNUM
            /// <summary>
            ///  Property Name for the autocdtrankeynum column.
            /// </summary>
            public const string AUTOCDTRANKEYNUM = "autocdtrankeynum";
            #endregion
            #region DISTRECORDITNUM
            /// <summary>
            ///  Property Name for the distrecorditnum column.
            /// </summary>
            public const string DISTRECORDITNUM = "distrecorditnum";
            #endregion
            #region DISTCDDOCITNUM
            /// <summary>
            ///  Property Name for the distcddocitnum column.
            /// </summary>
            public const string DISTCDDOCITNUM = "distcddocitnum";
            #endregion
            #region FLAGS
            /// <summary>
            ///  Property Name for the flags column.
            /// </summary>
            public const string FLAGS = "flags";
            #endregion
            #region DISTNOTIFYITNUM
            /// <summary>
            ///  Property Name for the distnotifyitnum column.
            /// </summary>
            public const string DISTNOTIFYITNUM = "distnotifyitnum";
            #endregion
            #region VIEWSTATUSKEYNUM
            /// <summary>
            ///  Property Name for the viewstatuskeynum column.
            /// </summary>
            public const string VIEWSTATUSKEYNUM = "viewstatuskeynum";
            #endregion
            #region EMAILFOLDER
            /// <summary>
            ///  Property Name for the emailfolder column.
            /// </summary>
            public const string EMAILFOLDER = "emailfolder";
            #endregion
            #region MESSENGERURL
            /// <summary>
            ///  Property Name for the messengerurl column.
            /// </summary>
            public const string MESSENGERURL = "messengerurl";
            #endregion
        }
        #endregion

        #region Static Methods And Variables

        #region TableName
        /// <summary>
        /// Gets the name of the database table for the stmtserveropts class.
        /// </summary>
        /// 
        /// <value>
        /// "stmtserveropts"
        /// </value>
        
        public static string TableName
        {
            get
            {
                // Computed on the first read. typeof(stmtserveropts).Name gives "stmtserveropts",
                // the same literal passed to TableDefinition in initTableDef. If two threads both
                // see null, each stores the same string.
                if(_tableName == null)
                {
                    _tableName = typeof(stmtserveropts).Name;
                }
                
                return _tableName;
            }
        }

		/// <summary>
		/// Stays null until TableName is first read.
		/// </summary>
		static string _tableName;
        #endregion

        #region initTableDef
        /// <summary>
        /// Runs once, from the initializer of _tableDef, and builds seventeen column definitions
        /// and a table definition with no indexes.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each entry's Property text names a backing field; the compiler doesn't check it, so
            // it must change whenever that field is renamed.
            global::Meldanix.Data.ColumnDefinition[] columns = new global::Meldanix.Data.ColumnDefinition[]
            {
                #region faxretryColumn
                new global::Meldanix.Data.ColumnDefinition("faxretry", global::Meldanix.Data.DataType.INTEGER)
                    {
                        // Every column in this table sets IsPrimary and IsIdentity to false and
                        // MaxNumKey to 0, so the definition has no primary column and nothing for
                        // key generation to fill.
                        Property = "_faxretry",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region faxdurationColumn
                new global::Meldanix.Data.ColumnDefinition("faxduration", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_faxduration",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region faxtimeoutColumn
                new global::Meldanix.Data.ColumnDefinition("faxtimeout", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_faxtimeout",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region notifyretryColumn
                new global::Meldanix.Data.ColumnDefinition("notifyretry", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_notifyretry",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region notifydurationColumn
                new global::Meldanix.Data.ColumnDefinition("notifyduration", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_notifyduration",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region emailretryColumn
                new global::Meldanix.Data.ColumnDefinition("emailretry", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_emailretry",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region emaildurationColumn
                new global::Meldanix.Data.ColumnDefinition("emailduration", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_emailduration",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region distsourcekeynumColumn
                new global::Meldanix.Data.ColumnDefinition("distsourcekeynum", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_distsourcekeynum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region stmtrecipkeynumColumn
                new global::Meldanix.Data.ColumnDefinition("stmtrecipkeynum", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_stmtrecipkeynum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region autocdtrankeynumColumn
                new global::Meldanix.Data.ColumnDefinition("autocdtrankeynum", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_autocdtrankeynum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region distrecorditnumColumn
                new global::Meldanix.Data.ColumnDefinition("distrecorditnum", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_distrecorditnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region distcddocitnumColumn
                new global::Meldanix.Data.ColumnDefinition("distcddocitnum", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_distcddocitnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region flagsColumn
                new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region distnotifyitnumColumn
                new global::Meldanix.Data.ColumnDefinition("distnotifyitnum", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_distnotifyitnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region viewstatuskeynumColumn
                new global::Meldanix.Data.ColumnDefinition("viewstatuskeynum", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_viewstatuskeynum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region emailfolderColumn
                new global::Meldanix.Data.ColumnDefinition("emailfolder", global::Meldanix.Data.DataType.CHAR, 100)
                    {
                        // The third constructor argument, 100, is the CHAR length for emailfolder;
                        // the INTEGER columns take no length.
                        Property = "_emailfolder",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region messengerurlColumn
                new global::Meldanix.Data.ColumnDefinition("messengerurl", global::Meldanix.Data.DataType.CHAR, 250)
                    {
                        // The last entry, messengerurl, is CHAR with length 250.
                        Property = "_messengerurl",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                #endregion
            };



            // An empty IndexDefinition array, not null, is passed because the table declares no
            // indexes. The table name literal matches what TableName returns, and this class's
            // Type is supplied with it.
            return new global::Meldanix.Data.TableDefinition("stmtserveropts", columns, new global::Meldanix.Data.IndexDefinition[0], DbSpace.OnBase_Data, typeof(stmtserveropts), "dranerel");
        }
        /// <summary>
        /// Set during the type's static setup, before any Columns member can be created.
        /// SetMaxnumKey below has an empty body, in line with this definition having no primary or
        /// MaxNumKey column, so a new object gets no generated key.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        /// <summary>
        /// Settings maxnumKey for Database Objects. This function is called when
        /// a new DataObject is created.
        /// </summary>
        /// <param name="dataSourceName">Data Source to set maxnumKey for.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
    
        }

        /// <summary>
        /// Gets wheither to use Non Standard Key Generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false for every instance.
            get { return false; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Does no work of its own; the field initializers apply, so the long fields start at 0 and
        /// the two strings start at Default.ONBASE_DEFAULT_STRING.
        /// </summary>
        public stmtserveropts()
              {
              }

        #endregion
    }
}
