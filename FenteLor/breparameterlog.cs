/*
 * Maps rows of the breparameterlog table onto a serializable DataObject; each row holds a
 * brelognum next to a parameter name and its old and new values. A static TableDefinition comes
 * from initTableDef, a map action binds each backing field by ref to its Columns handle, and the
 * property setters go through setFieldIfDifferent. No column is primary and SetMaxnumKey is empty,
 * so brelognum is never generated here and keeps whatever value the caller sets.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Meldanix.ADCU.Common;


#pragma warning disable CS0162 // Unreachable code detected

namespace FenteLor
{
    /// <summary>
    /// The only index, breparameterlog1 on brelognum, is not unique, so rows are not kept distinct
    /// by brelognum.
    /// </summary>
    [global::System.Serializable]
    public sealed class breparameterlog : DataObject
    {
        // get TableDefinition for this object
        #region TableDefinition Implementation
        protected internal override TableDefinition GetTableDefinition()
        { return _tableDef; }
        #endregion

        // variable declarations
        #region Column Variables
        private long _brelognum;
        /// <summary>
        /// The three string columns are initialized from FenteLor.Common.Default. brelognum starts
        /// at 0, and nothing in this class replaces that value.
        /// </summary>
        private string _parametername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _breoldvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _brenewvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        #endregion

        // get/set implementation
        #region Getter/Setter Implementation

        public long brelognum
        {
            get { return _brelognum; }
            set { this.setFieldIfDifferent(ref _brelognum, value, "brelognum"); }
        }

        public string parametername
        {
            get { return _parametername; }
            set { this.setFieldIfDifferent(ref _parametername, value, "parametername"); }
        }

        public string breoldvalue
        {
            get { return _breoldvalue; }
            // initTableDef gives breoldvalue and brenewvalue a Char length of 255 and
            // parametername a length of 64; the setters do not check these lengths.
            set { this.setFieldIfDifferent(ref _breoldvalue, value, "breoldvalue"); }
        }

        public string brenewvalue
        {
            get { return _brenewvalue; }
            set { this.setFieldIfDifferent(ref _brenewvalue, value, "brenewvalue"); }
        }
        #endregion

        // member functions
        #region Methods

        // Constructor(s)
        public breparameterlog()
        {
        }

        // function to return TableName
        private static string _tableName = null;
        public static string TableName
        {
            // The name is cached from the type name on first read, so it returns "breparameterlog"
            // regardless of the name passed to TableDefinition.
            get { if (_tableName == null) { _tableName = (typeof (breparameterlog)).Name; } return _tableName; }
        }

        // function to initialize columns
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the four fields by ref in column-array order. Adding a column needs a field, a
            // property, a ColumnDefinition, a Columns handle and a line here.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _brelognum, Columns.BRELOGNUM);
                objectMapper.MapColumn(ref _parametername, Columns.PARAMETERNAME);
                objectMapper.MapColumn(ref _breoldvalue, Columns.BREOLDVALUE);
                objectMapper.MapColumn(ref _brenewvalue, Columns.BRENEWVALUE);
            });
        }

        // key generation
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #endregion

        // table definition
        #region TableDefinition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the shared definition once, from the static initializer of _tableDef. The single
        /// index takes columns[0], so moving brelognum would change what breparameterlog1 covers.
        /// This method must not touch Columns, whose initializers read _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("brelognum",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_brelognum"},
				new ColumnDefinition("parametername",DataType.Char,64){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_parametername"},
				new ColumnDefinition("breoldvalue",DataType.Char,255){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_breoldvalue"},
				new ColumnDefinition("brenewvalue",DataType.Char,255){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_brenewvalue"},
            };

            TableDefinition tableDef = new TableDefinition("breparameterlog",
            columns,
            new IndexDefinition[] {
				new IndexDefinition("breparameterlog1", new ColumnDefinition[] { columns[0] }, DbSpace.Table),},
            DbSpace.Table, // default location
            typeof (breparameterlog),
            "dranerel"
            );

            return (tableDef);
        }

        #endregion

        #region public sub-classes
        /// <summary>
        /// Handles are created by name from _tableDef, and All lists them in the same order as the
        /// column array.
        /// </summary>
        public static class Columns
        {
			/// <summary>
	        /// Defines the database column [brelognum], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn BRELOGNUM = DatabaseColumn.Create<IntegerColumn>("brelognum", _tableDef);
			
			/// <summary>
	        /// Defines the database column [parametername], which is of type <see cref="CharColumn"/>
	        /// </summary>	
	        public static readonly CharColumn PARAMETERNAME = DatabaseColumn.Create<CharColumn>("parametername", _tableDef);
			
			/// <summary>
	        /// Defines the database column [breoldvalue], which is of type <see cref="CharColumn"/>
	        /// </summary>	
	        public static readonly CharColumn BREOLDVALUE = DatabaseColumn.Create<CharColumn>("breoldvalue", _tableDef);
			
			/// <summary>
	        /// Defines the database column [brenewvalue], which is of type <see cref="CharColumn"/>
	        /// </summary>	
	        public static readonly CharColumn BRENEWVALUE = DatabaseColumn.Create<CharColumn>("brenewvalue", _tableDef);
			
			#region AllColumns class
			/// <summary>
	        /// Defines a collection containing all of the columns of this table
	        /// </summary>
	        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{BRELOGNUM, PARAMETERNAME, BREOLDVALUE, BRENEWVALUE});
			#endregion
		}
        
        public static class ColumnNames
        {
			public const string BRELOGNUM = "brelognum";
			public const string PARAMETERNAME = "parametername";
			public const string BREOLDVALUE = "breoldvalue";
			public const string BRENEWVALUE = "brenewvalue";
		}
        #endregion

    } // end of breparameterlog
}

#pragma warning restore CS0162 // Unreachable code detected
