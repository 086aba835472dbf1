/*
 * Maps one row of the caseuserprefs table to an object with six typed backing fields, each behind
 * a property whose setter passes the field by reference with its column name to the base class's
 * setFieldIfDifferent. initTableDef builds the table layout once into the static _tableDef. The
 * nested Columns class creates its column objects against that definition, and GetTableDefinition
 * returns it. InitializeColumns binds each backing field by reference to its column so the mapper
 * can fill and read it. SetMaxnumKey draws a primary key from the legacy key generator only while
 * caseuserprefnum is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
    /// <summary>
    /// Table that stores user selections that determine which CASE tab will be displayed in a user station
    /// 
    /// TABLE: caseuserprefs
    /// </summary>
    [Serializable]
    public sealed class caseuserprefs : DataObject
    {
        /// <summary>
        /// Names of columns in caseuserprefs.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These strings must match the column names in initTableDef and in Columns. The three
            /// lists are kept in step by hand, so renaming a column means changing all three.
            /// </summary>
            public const string CASEUSERPREFNUM = "caseuserprefnum";
            public const string CASEDEFNUM = "casedefnum";
            public const string CASETABNUM = "casetabnum";
            public const string USERNUM = "usernum";
            public const string PROPNAME = "propname";
            public const string PROPVALUE = "propvalue";
        }

        
        /// <summary>
        /// Column definitions in caseuserprefs.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created against the outer _tableDef. Reading any of these
            /// fields touches caseuserprefs._tableDef, which runs the outer static initializer
            /// first, so initTableDef has already built the definition.
            /// </summary>
            public static readonly IntegerColumn CASEUSERPREFNUM = DatabaseColumn.Create<IntegerColumn>("caseuserprefnum", _tableDef);
            public static readonly IntegerColumn CASEDEFNUM = DatabaseColumn.Create<IntegerColumn>("casedefnum", _tableDef);
            public static readonly IntegerColumn CASETABNUM = DatabaseColumn.Create<IntegerColumn>("casetabnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly CharColumn PROPNAME = DatabaseColumn.Create<CharColumn>("propname", _tableDef);
            public static readonly CharColumn PROPVALUE = DatabaseColumn.Create<CharColumn>("propvalue", _tableDef);
            /// <summary>
            /// All groups the six columns in the same order as colDefs in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(CASEUSERPREFNUM, CASEDEFNUM, CASETABNUM, USERNUM, PROPNAME, PROPVALUE);
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// These names must stay spelled exactly like the Property strings in initTableDef and the
        /// refs passed in InitializeColumns.
        /// </summary>
        private long _caseuserprefnum;
        private long _casedefnum;
        private long _casetabnum;
        private long _usernum;

        /// <summary>
        /// Primary key field.
        /// </summary>
        public long caseuserprefnum
        {
            get
            {
                return _caseuserprefnum;
            }
            set
            {
                // Each setter hands its field by reference and its column name to the base class
                // rather than assigning directly, so keep the name string identical to
                // ColumnNames.
                setFieldIfDifferent(ref _caseuserprefnum, value, "caseuserprefnum");
            }
        }

        /// <summary>
        /// FK on casedef table.
        /// </summary>
        public long casedefnum
        {
            get
            {
                return _casedefnum;
            }
            set
            {
                setFieldIfDifferent(ref _casedefnum, value, "casedefnum");
            }
        }

        /// <summary>
        /// FK on caseusertabs table.
        /// </summary>
        public long casetabnum
        {
            get
            {
                return _casetabnum;
            }
            set
            {
                setFieldIfDifferent(ref _casetabnum, value, "casetabnum");
            }
        }

        /// <summary>
        /// FK on user table.
        /// </summary>
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        /// <summary>
        /// Contains the name of a user preference.
        /// </summary>
        public string propname
        {
            get
            {
                return _propname;
            }
            set
            {
                setFieldIfDifferent(ref _propname, value, "propname");
            }
        }

        /// <summary>
        /// Contains the value of a user preference.
        /// </summary>
        public string propvalue
        {
            get
            {
                return _propvalue;
            }
            set
            {
                setFieldIfDifferent(ref _propvalue, value, "propvalue");
            }
        }  

        
        /// <summary>
        /// Returns the TableDefinition for the caseuserprefs table.
        /// </summary>
        /// <returns>Returns the TableDefinition for the caseuserprefs table.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, built once by initTableDef.
            return _tableDef;
        }
        
        private static string _tableName = null;

        /// <summary>
        /// Static name of the caseuserprefs table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Filled lazily on first read from the class name, "caseuserprefs", which is the
                // same string given as the table name in initTableDef. Renaming the class changes
                // this value.
                if (_tableName == null)
                {
                    _tableName = typeof(caseuserprefs).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Overriden InitializeColumns method.
        /// </summary>
        /// <param name="builder">A Database Column Builder Object, passed by reference.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance, so the mapper reads and writes this object's
            // own fields by reference. A field left out of this list is not mapped to its column.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _caseuserprefnum, Columns.CASEUSERPREFNUM);
                objectMapper.MapColumn(ref _casedefnum, Columns.CASEDEFNUM);
                objectMapper.MapColumn(ref _casetabnum, Columns.CASETABNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _propname, Columns.PROPNAME);
                objectMapper.MapColumn(ref _propvalue, Columns.PROPVALUE);
            });
        }
                
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so an object whose key is already set keeps it, and a
            // second call draws no new key. The new key goes through the property setter like any
            // other change.
            if (caseuserprefnum == 0)
            {
                caseuserprefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CaseUserPreferencesNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        // AutoGeneratedBelow

        private string _propname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Both string fields start at the shared default string constant rather than null.
        /// </summary>
        private string _propvalue = Default.ONBASE_DEFAULT_STRING;

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[6];
            // Column 0 is flagged as the primary key and carries a MaxNumKey value. Each Property
            // string names the private backing field it belongs to and must match it exactly.
            colDefs[0] = new ColumnDefinition("caseuserprefnum", DataType.Integer);colDefs[0].Property = "_caseuserprefnum";colDefs[0].IsPrimary = true;colDefs[0].MaxNumKey = 1283;
            colDefs[1] = new ColumnDefinition("casedefnum", DataType.Integer);colDefs[1].Property = "_casedefnum";
            colDefs[2] = new ColumnDefinition("casetabnum", DataType.Integer);colDefs[2].Property = "_casetabnum";
            colDefs[3] = new ColumnDefinition("usernum", DataType.Integer);colDefs[3].Property = "_usernum";
            // The two character columns hold up to 50 and 255 characters; the setters shown here
            // do not check length.
            colDefs[4] = new ColumnDefinition("propname", DataType.Char, 50);colDefs[4].Property = "_propname";
            colDefs[5] = new ColumnDefinition("propvalue", DataType.Char, 255);colDefs[5].Property = "_propvalue";

            IndexDefinition[] indexDefs = new IndexDefinition[2];
            // caseusertabs-style layout: caseuserprefs1 is unique on the primary key alone, while
            // caseuserprefs2 is a non-unique index over casedefnum then usernum, so it does not
            // stop several rows sharing the same pair.
            indexDefs[0] = new IndexDefinition("caseuserprefs1", new ColumnDefinition[]{colDefs[0]}, DbSpace.Primary);indexDefs[0].IsUnique = true;
            indexDefs[1] = new IndexDefinition("caseuserprefs2", new ColumnDefinition[]{colDefs[1],colDefs[3]}, DbSpace.Primary);

            // The table name given here is the string TableName rebuilds from the class name, and
            // the class type is recorded alongside it.
            return new TableDefinition("caseuserprefs", colDefs, indexDefs, DbSpace.Primary, typeof(caseuserprefs), "dranerel");
        }
    }
}
