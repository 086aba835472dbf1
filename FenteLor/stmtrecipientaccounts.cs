/*
 * Maps rows of the stmtrecipientaccounts table onto objects. Six private fields hold the column
 * values, the public properties read them and send writes through the base class's
 * setFieldIfDifferent, and InitializeColumns hands each field by reference to its column object.
 * initTableDef builds one static table definition when the type is initialized; every instance
 * shares it through GetTableDefinition, and the nested Columns class creates its column objects
 * against it. recipientacctnum is the only primary column and is covered by a unique index.
 * SetMaxnumKey fills it from KeyGenerator only while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// This class wraps all interaction with the stmtrecipientaccounts table.
    /// </summary>
    [Serializable()]
    public sealed class stmtrecipientaccounts : DataObject
    {

        #region GetTableDefinition
            
        /// <summary>
        /// Returns the one static definition rather than building a new one, so every instance and
        /// the Columns class refer to the same TableDefinition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Strongly Typed Properties

        #region recipientacctnum
        /// <summary>
        /// Gets and sets the recipientacctnum property.
        /// </summary>
        public long recipientacctnum
        {
            get { return _recipientacctnum; }
            // Passes the backing field by reference together with the text "recipientacctnum",
            // which matches ColumnNames.RECIPIENTACCTNUM and the column name in initTableDef; the
            // compiler doesn't tie these strings together, so a rename has to update all three.
            set { base.setFieldIfDifferent(ref _recipientacctnum, value, "recipientacctnum"); }
        }
        /// <summary>
        /// Starts at 0, which SetMaxnumKey reads as "no key yet"; an object made by the constructor
        /// keeps 0 here until a key is assigned or generated.
        /// </summary>
        private long _recipientacctnum = default(long);
        #endregion
        #region recipientnum
        /// <summary>
        /// Gets and sets the recipientnum property.
        /// </summary>
        public long recipientnum
        {
            get { return _recipientnum; }
            // The name text must stay equal to ColumnNames.RECIPIENTNUM, as with recipientacctnum
            // above.
            set { base.setFieldIfDifferent(ref _recipientnum, value, "recipientnum"); }
        }
        /// <summary>
        /// Sits at position 1 in the columns array of initTableDef and is the first column of the
        /// index stmtrecipientaccounts2.
        /// </summary>
        private long _recipientnum = default(long);
        #endregion
        #region distprocessnum
        /// <summary>
        /// Gets and sets the distprocessnum property.
        /// </summary>
        public long distprocessnum
        {
            get { return _distprocessnum; }
            // The name text must stay equal to ColumnNames.DISTPROCESSNUM.
            set { base.setFieldIfDifferent(ref _distprocessnum, value, "distprocessnum"); }
        }
        /// <summary>
        /// Sits at position 2 in the columns array and is the second column of
        /// stmtrecipientaccounts2, so recipientnum and distprocessnum are indexed as a pair.
        /// </summary>
        private long _distprocessnum = default(long);
        #endregion
        #region idkeywords
        /// <summary>
        /// Gets and sets the idkeywords property.
        /// </summary>
        public string idkeywords
        {
            get { return _idkeywords; }
            // The column is declared as CHAR with length 250 in initTableDef, and nothing in this
            // class trims or checks the value against that length before it is handed on.
            set { base.setFieldIfDifferent(ref _idkeywords, value, "idkeywords"); }
        }
        /// <summary>
        /// Begins at Default.ONBASE_DEFAULT_STRING rather than null, so a new object carries that
        /// shared default until a value is set or mapped in.
        /// </summary>
        private string _idkeywords = Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region flags
        /// <summary>
        /// Gets and sets the flags property.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            // Stored as a plain long; this class defines and tests no bits in it.
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        private long _flags = default(long);
        #endregion
        #region processclassnum
        /// <summary>
        /// Gets and sets the processclassnum property.
        /// </summary>
        public long processclassnum
        {
            get { return _processclassnum; }
            // The name text must stay equal to ColumnNames.PROCESSCLASSNUM.
            set { base.setFieldIfDifferent(ref _processclassnum, value, "processclassnum"); }
        }
        private long _processclassnum = default(long);
        #endregion
        #endregion

        #region InitializeColumns

        /// <summary>
        /// Registers a mapping callback rather than copying any values itself. The lambda captures
        /// this instance and gives the mapper each private field by reference, in the same order as
        /// the Columns fields and the columns array in initTableDef, so the mapper can read and
        /// write the fields directly.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _recipientacctnum, Columns.RECIPIENTACCTNUM);
                objectMapper.MapColumn(ref _recipientnum, Columns.RECIPIENTNUM);
                objectMapper.MapColumn(ref _distprocessnum, Columns.DISTPROCESSNUM);
                // idkeywords is the only string field and pairs with the CharColumn IDKEYWORDS;
                // every other field is a long paired with an IntegerColumn.
                objectMapper.MapColumn(ref _idkeywords, Columns.IDKEYWORDS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _processclassnum, Columns.PROCESSCLASSNUM);
            });
        }

        #endregion

        #region Columns
        /// <summary>
        /// Each column object is created from _tableDef, so touching any member first runs the
        /// outer class's static initializer and therefore initTableDef. initTableDef must not read
        /// these fields, or Columns would be initialized while _tableDef is still null.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RECIPIENTACCTNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("recipientacctnum", _tableDef);
            public static readonly IntegerColumn RECIPIENTNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("recipientnum", _tableDef);
            public static readonly IntegerColumn DISTPROCESSNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("distprocessnum", _tableDef);
            public static readonly CharColumn IDKEYWORDS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("idkeywords", _tableDef);
            public static readonly IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn PROCESSCLASSNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("processclassnum", _tableDef);
            /// <summary>
            /// All lists the six columns in the table's declared order; a new column has to be
            /// added here as well as in InitializeColumns and initTableDef.
            /// </summary>
            public static readonly AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] 
                              { RECIPIENTACCTNUM, RECIPIENTNUM, DISTPROCESSNUM, IDKEYWORDS, FLAGS, PROCESSCLASSNUM });
        }
        #endregion

        #region ColumnNames
        /// <summary>
        /// Each value equals the name text passed to the matching property setter, for code that
        /// needs a property name as a string.
        /// </summary>
        public static class ColumnNames
        {
            #region RECIPIENTACCTNUM
            /// <summary>
            ///  Property Name for the recipientacctnum column.
            /// </summary>
            public const string RECIPIENTACCTNUM = "recipientacctnum";
            #endregion
            #region RECIPIENTNUM
            /// <summary>
            ///  Property Name for the recipientnum column.
            /// </summary>
            public const string RECIPIENTNUM = "recipientnum";
            #endregion
            #region DISTPROCESSNUM
            /// <summary>
            ///  Property Name for the distprocessnum column.
            /// </summary>
            public const string DISTPROCESSNUM = "distprocessnum";
            #endregion
            #region IDKEYWORDS
            /// <summary>
            ///  Property Name for the idkeywords column.
            /// </summary>
            public const string IDKEYWORDS = "idkeywords";
            #endregion
            #region FLAGS
            /// <summary>
            ///  Property Name for the flags column.
            /// </summary>
            public const string FLAGS = "flags";
            #endregion
            #region PROCESSCLASSNUM
            /// <summary>
            ///  Property Name for the processclassnum column.
            /// </summary>
            public const string PROCESSCLASSNUM = "processclassnum";
            #endregion
        }
        #endregion

        #region Static Methods And Variables

        #region TableName
        /// <summary>
        /// Gets the name of the database table for the stmtrecipientaccounts class.
        /// </summary>
        /// 
        /// <value>
        /// "stmtrecipientaccounts"
        /// </value>
        
        public static string TableName
        {
            get
            {
                // Computed on the first read. typeof(stmtrecipientaccounts).Name gives the
                // unqualified class name "stmtrecipientaccounts", which matches the table name
                // passed to TableDefinition in initTableDef. If two threads both see null, each
                // stores the same string.
                if(_tableName == null)
                {
                    _tableName = typeof(stmtrecipientaccounts).Name;
                }
                
                return _tableName;
            }
        }

		static string _tableName;
        #endregion

        #region initTableDef
        /// <summary>
        /// Runs once, from the initializer of _tableDef, and builds six column definitions, two
        /// indexes over them and the table definition itself.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Order matters, because the indexes below take columns by position: columns[0] must
            // stay recipientacctnum, and columns[1] and columns[2] must stay recipientnum and
            // distprocessnum.
            global::Meldanix.Data.ColumnDefinition[] columns = new global::Meldanix.Data.ColumnDefinition[]
            {
                #region recipientacctnumColumn
                new global::Meldanix.Data.ColumnDefinition("recipientacctnum", global::Meldanix.Data.DataType.INTEGER)
                    {
                        // Property holds the backing field's name as plain text that the compiler
                        // doesn't check. This is the only column marked IsPrimary and the only one
                        // with a nonzero MaxNumKey.
                        Property = "_recipientacctnum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 876
                    },
                #endregion
                #region recipientnumColumn
                new global::Meldanix.Data.ColumnDefinition("recipientnum", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_recipientnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region distprocessnumColumn
                new global::Meldanix.Data.ColumnDefinition("distprocessnum", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_distprocessnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                #endregion
                #region idkeywordsColumn
                new global::Meldanix.Data.ColumnDefinition("idkeywords", global::Meldanix.Data.DataType.CHAR, 250)
                    {
                        // The third constructor argument, 250, is the CHAR length for idkeywords;
                        // the INTEGER columns take no length.
                        Property = "_idkeywords",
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
                #region processclassnumColumn
                new global::Meldanix.Data.ColumnDefinition("processclassnum", global::Meldanix.Data.DataType.INTEGER)
                    {
                        Property = "_processclassnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                #endregion
            };

            // stmtrecipientaccounts1 covers only columns[0] and is marked unique.
            // stmtrecipientaccounts2 covers columns[1] and columns[2] as a pair and leaves
            // IsUnique at IndexDefinition's own default.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                #region stmtrecipientaccounts1
                new global::Meldanix.Data.IndexDefinition("stmtrecipientaccounts1", new global::Meldanix.Data.ColumnDefinition[]
                                {
                                    columns[0]
                                }, DbSpace.OnBase_Data)
                {
                    IsUnique = true
                },
                #endregion
                #region stmtrecipientaccounts2
                new global::Meldanix.Data.IndexDefinition("stmtrecipientaccounts2", new global::Meldanix.Data.ColumnDefinition[]
                                {
                                    columns[1],
                                    columns[2]
                                }, DbSpace.OnBase_Data)
               ,
               #endregion
            };


            // Combines the table name literal, both arrays, the same DbSpace value the indexes use
            // and this class's Type into the definition that _tableDef keeps from then on.
            return new global::Meldanix.Data.TableDefinition("stmtrecipientaccounts", columns, indexes, DbSpace.OnBase_Data, typeof(stmtrecipientaccounts), "dranerel");
        }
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
            // A recipientacctnum of 0 counts as unset. For example, an object whose
            // recipientacctnum is 42 keeps 42, while a new object still at 0 gets whatever
            // GenerateLegacyKey returns for dataSourceName under LegacyKeys.RecipientAcctNum. A
            // key of 0 therefore can't be kept on purpose.
            if(this.recipientacctnum == default(long)) //check to make sure that there is not a value
            {
                // The generated key is assigned through the property rather than straight into the
                // field, so it takes the same setFieldIfDifferent path as any caller's assignment.
                this.recipientacctnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RecipientAcctNum);
            }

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
        /// idkeywords starts at Default.ONBASE_DEFAULT_STRING.
        /// </summary>
        public stmtrecipientaccounts()
              {
              }

        #endregion
    }
}
