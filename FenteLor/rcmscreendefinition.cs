/*
 * Maps one row of the rcmscreendefinition table onto an object. Nine private fields hold the row's
 * values. Public properties read them and write through setFieldIfDifferent, and InitializeColumns
 * gives the base DataObject a map action that binds each field by reference to its column. The
 * schema (column types, lengths, primary key and two indexes) is built once by initTableDef into
 * the static _tableDef. GetTableDefinition returns that definition, and every typed descriptor in
 * the nested Columns class is created against it. SetMaxnumKey fills the primary key from
 * KeyGenerator only while it is still 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class rcmscreendefinition : DataObject
    {
        #region Public Classes
        /// <summary>
        /// Typed column descriptors, one per table column plus All. Each is created against
        /// _tableDef, so the first use of this class reads the outer class's static definition,
        /// which makes initTableDef finish before DatabaseColumn.Create receives it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCMSCRNDEFNUM = DatabaseColumn.Create<IntegerColumn>(
                "rcmscrndefnum",
                _tableDef);
            public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>(
                "rcmhostsystemnum",
                _tableDef);
            public static readonly CharColumn RCMSCRNDEFSCREENID = DatabaseColumn.Create<CharColumn>(
                "rcmscrndefscreenid",
                _tableDef);
            public static readonly CharColumn RCMSCRNDEFFIELDID = DatabaseColumn.Create<CharColumn>(
                "rcmscrndeffieldid",
                _tableDef);
            public static readonly IntegerColumn RCMSCRNDEFXCOORD = DatabaseColumn.Create<IntegerColumn>(
                "rcmscrndefxcoord",
                _tableDef);
            public static readonly IntegerColumn RCMSCRNDEFYCOORD = DatabaseColumn.Create<IntegerColumn>(
                "rcmscrndefycoord",
                _tableDef);
            public static readonly IntegerColumn RCMSCRNDEFLENGTH = DatabaseColumn.Create<IntegerColumn>(
                "rcmscrndeflength",
                _tableDef);
            public static readonly CharColumn RCMSCRNDEFFLDNAME = DatabaseColumn.Create<CharColumn>(
                "rcmscrndeffldname",
                _tableDef);
            public static readonly CharColumn RCMSCRNDEFFLDLONGID = DatabaseColumn.Create<CharColumn>(
                "rcmscrndeffldlongid",
                _tableDef);
            /// <summary>
            /// Groups the nine descriptors in the same order as the ColumnDefinition array in
            /// initTableDef, key first.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                RCMSCRNDEFNUM,
                RCMHOSTSYSTEMNUM,
                RCMSCRNDEFSCREENID,
                RCMSCRNDEFFIELDID,
                RCMSCRNDEFXCOORD,
                RCMSCRNDEFYCOORD,
                RCMSCRNDEFLENGTH,
                RCMSCRNDEFFLDNAME,
                RCMSCRNDEFFLDLONGID);
        }
        
        /// <summary>
        /// The same nine names as plain string constants. Each literal also appears in Columns, in
        /// the property setters and in initTableDef, so renaming a column means changing every
        /// copy.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMSCRNDEFNUM = "rcmscrndefnum";
            public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
            public const string RCMSCRNDEFSCREENID = "rcmscrndefscreenid";
            public const string RCMSCRNDEFFIELDID = "rcmscrndeffieldid";
            public const string RCMSCRNDEFXCOORD = "rcmscrndefxcoord";
            public const string RCMSCRNDEFYCOORD = "rcmscrndefycoord";
            public const string RCMSCRNDEFLENGTH = "rcmscrndeflength";
            public const string RCMSCRNDEFFLDNAME = "rcmscrndeffldname";
            public const string RCMSCRNDEFFLDLONGID = "rcmscrndeffldlongid";
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Returns the shared static definition instead of building one, so every instance reports
        /// the same schema object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Primary key. It stays 0 on a new object until it is assigned or SetMaxnumKey generates
        /// it, and SetMaxnumKey treats 0 as unassigned.
        /// </summary>
        public long rcmscrndefnum
        {
            get { return _rcmscrndefnum; }
            set { setFieldIfDifferent(ref _rcmscrndefnum, value, "rcmscrndefnum"); }
        }

        public long rcmhostsystemnum
        {
            get { return _rcmhostsystemnum; }
            set { setFieldIfDifferent(ref _rcmhostsystemnum, value, "rcmhostsystemnum"); }
        }

        /// <summary>
        /// Screen and field ids are Char(40) columns in initTableDef and start as the shared
        /// default string rather than null.
        /// </summary>
        public string rcmscrndefscreenid
        {
            get { return _rcmscrndefscreenid; }
            set { setFieldIfDifferent(ref _rcmscrndefscreenid, value, "rcmscrndefscreenid"); }
        }

        public string rcmscrndeffieldid
        {
            get { return _rcmscrndeffieldid; }
            set { setFieldIfDifferent(ref _rcmscrndeffieldid, value, "rcmscrndeffieldid"); }
        }

        /// <summary>
        /// The x and y coordinates and the length are Integer columns held here as long.
        /// </summary>
        public long rcmscrndefxcoord
        {
            get { return _rcmscrndefxcoord; }
            set { setFieldIfDifferent(ref _rcmscrndefxcoord, value, "rcmscrndefxcoord"); }
        }

        public long rcmscrndefycoord
        {
            get { return _rcmscrndefycoord; }
            set { setFieldIfDifferent(ref _rcmscrndefycoord, value, "rcmscrndefycoord"); }
        }

        public long rcmscrndeflength
        {
            get { return _rcmscrndeflength; }
            set { setFieldIfDifferent(ref _rcmscrndeflength, value, "rcmscrndeflength"); }
        }

        public string rcmscrndeffldname
        {
            get { return _rcmscrndeffldname; }
            set { setFieldIfDifferent(ref _rcmscrndeffldname, value, "rcmscrndeffldname"); }
        }

        public string rcmscrndeffldlongid
        {
            get { return _rcmscrndeffldlongid; }
            set { setFieldIfDifferent(ref _rcmscrndeffldlongid, value, "rcmscrndeffldlongid"); }
        }

        /// <summary>
        /// Computed lazily from the class name, giving rcmscreendefinition, which matches the
        /// literal passed to TableDefinition in initTableDef. Renaming the class would change this
        /// value but not that literal.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmscreendefinition).Name;
                }
                return _tableName; 
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// The registered lambda passes each field by ref with its descriptor, so the mapper works
        /// on the field itself rather than a copy. A new column needs a line here as well as a
        /// field, a property, a descriptor, a name constant and a ColumnDefinition.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmscrndefnum, Columns.RCMSCRNDEFNUM);
                objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
                objectMapper.MapColumn(ref _rcmscrndefscreenid, Columns.RCMSCRNDEFSCREENID);
                objectMapper.MapColumn(ref _rcmscrndeffieldid, Columns.RCMSCRNDEFFIELDID);
                objectMapper.MapColumn(ref _rcmscrndefxcoord, Columns.RCMSCRNDEFXCOORD);
                objectMapper.MapColumn(ref _rcmscrndefycoord, Columns.RCMSCRNDEFYCOORD);
                objectMapper.MapColumn(ref _rcmscrndeflength, Columns.RCMSCRNDEFLENGTH);
                objectMapper.MapColumn(ref _rcmscrndeffldname, Columns.RCMSCRNDEFFLDNAME);
                objectMapper.MapColumn(ref _rcmscrndeffldlongid, Columns.RCMSCRNDEFFLDLONGID);
            });
        }

        /// <summary>
        /// Assigns a key only when rcmscrndefnum is 0. A new object (field default 0) gets a value
        /// from KeyGenerator for the given data source and LegacyKeys entry. A second call, or a
        /// call on an object whose key is already set, leaves the key unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

            if (this.rcmscrndefnum == 0)
            {
                this.rcmscrndefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementScreenDefinitionNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region Member Variables
        private long _rcmscrndefnum;
        private long _rcmhostsystemnum;
        /// <summary>
        /// String fields start at the shared default constant instead of null. Numeric fields start
        /// at 0, which SetMaxnumKey relies on for the key.
        /// </summary>
        private string _rcmscrndefscreenid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmscrndeffieldid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _rcmscrndefxcoord;
        private long _rcmscrndefycoord;
        private long _rcmscrndeflength;
        private string _rcmscrndeffldname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmscrndeffldlongid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public rcmscreendefinition() : base()
        {
        }

        /// <summary>
        /// Built by initTableDef during type initialization. Static initializers run in textual
        /// order, so this is set before _tableName's initializer and before any instance is
        /// constructed.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;
        #endregion

        #region Table Definition

        /// <summary>
        /// Builds nine ColumnDefinitions whose Property strings name the private fields they back,
        /// then two indexes. Inside this method the local array named Columns hides the nested
        /// Columns class, so each Columns[i] refers to the array. This keeps the method from
        /// touching the nested class, which itself waits on _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[9];
            Columns[0] = new ColumnDefinition("rcmscrndefnum", DataType.Integer);
            Columns[0].Property = "_rcmscrndefnum";
            Columns[0].IsPrimary = true;
            Columns[0].IsIdentity = false;
            // Only the key column has IsPrimary true and a nonzero MaxNumKey. IsIdentity is false,
            // and the value comes from SetMaxnumKey.
            Columns[0].MaxNumKey = 1208;
            Columns[1] = new ColumnDefinition("rcmhostsystemnum", DataType.Integer);
            Columns[1].Property = "_rcmhostsystemnum";
            Columns[1].IsPrimary = false;
            Columns[1].IsIdentity = false;
            Columns[1].MaxNumKey = 0;
            // Char lengths: 40 for screen and field ids, 50 for the field name (Columns[7]) and
            // 255 for the long id (Columns[8]).
            Columns[2] = new ColumnDefinition("rcmscrndefscreenid", DataType.Char, (long)40);
            Columns[2].Property = "_rcmscrndefscreenid";
            Columns[2].IsPrimary = false;
            Columns[2].IsIdentity = false;
            Columns[2].MaxNumKey = 0;
            Columns[3] = new ColumnDefinition("rcmscrndeffieldid", DataType.Char, (long)40);
            Columns[3].Property = "_rcmscrndeffieldid";
            Columns[3].IsPrimary = false;
            Columns[3].IsIdentity = false;
            Columns[3].MaxNumKey = 0;
            Columns[4] = new ColumnDefinition("rcmscrndefxcoord", DataType.Integer);
            Columns[4].Property = "_rcmscrndefxcoord";
            Columns[4].IsPrimary = false;
            Columns[4].IsIdentity = false;
            Columns[4].MaxNumKey = 0;
            Columns[5] = new ColumnDefinition("rcmscrndefycoord", DataType.Integer);
            Columns[5].Property = "_rcmscrndefycoord";
            Columns[5].IsPrimary = false;
            Columns[5].IsIdentity = false;
            Columns[5].MaxNumKey = 0;
            Columns[6] = new ColumnDefinition("rcmscrndeflength", DataType.Integer);
            Columns[6].Property = "_rcmscrndeflength";
            Columns[6].IsPrimary = false;
            Columns[6].IsIdentity = false;
            Columns[6].MaxNumKey = 0;
            Columns[7] = new ColumnDefinition("rcmscrndeffldname", DataType.Char, (long)50);
            Columns[7].Property = "_rcmscrndeffldname";
            Columns[7].IsPrimary = false;
            Columns[7].IsIdentity = false;
            Columns[7].MaxNumKey = 0;
            Columns[8] = new ColumnDefinition("rcmscrndeffldlongid", DataType.Char, (long)255);
            Columns[8].Property = "_rcmscrndeffldlongid";
            Columns[8].IsPrimary = false;
            Columns[8].IsIdentity = false;
            Columns[8].MaxNumKey = 0;

            IndexDefinition[] Indexes = new IndexDefinition[2];
            // rcmscreendefinition1 is a unique index on the primary key column alone.
            Indexes[0] = new IndexDefinition("rcmscreendefinition1", new ColumnDefinition[] { Columns[0] }, DbSpace.Default);
            Indexes[0].IsUnique = true;
            // rcmscreendefinition2 indexes rcmhostsystemnum, and unlike the first index its
            // IsUnique is left unset.
            Indexes[1] = new IndexDefinition("rcmscreendefinition2", new ColumnDefinition[] { Columns[1] }, DbSpace.Default); 

            // The final string argument is the same in each of these table definitions.
            return new TableDefinition("rcmscreendefinition",Columns, Indexes,DbSpace.Default, typeof(rcmscreendefinition),"dranerel");
        }
        #endregion
    }
}
