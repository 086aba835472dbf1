/*
 * Maps one row of the cryptocertderivedkey table onto a sealed DataObject with fifteen private
 * fields. Each field is exposed through a property whose setter hands the field, the new value and
 * its column name to the base class's setFieldIfDifferent. The schema is built once by
 * initTableDef while the class's statics initialize and is kept in _tableDef. GetTableDefinition
 * returns that definition, and every column in the nested Columns class is created against it.
 * InitializeColumns binds each field to its column by reference, and SetMaxnumKey fills the
 * primary key from the legacy key generator only while it is still 0. A column added in one of
 * these places has to be added in all of them.
 */
using System;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Meldanix.Data;
using Microsoft.Extensions.Logging;


namespace FenteLor {
    /// <summary>
    /// IDataObject.Table = "cryptocertderivedkey" </summary>
    /// <remarks>
    /// Used to define a set of keys for a given certificate that are derived from the certificate's private key, but use a completely different symmetrical key algorithm
    /// </remarks>
	[Serializable()]
	public sealed partial class cryptocertderivedkey : DataObject
	{
        #region Static Fields

        /// <summary>
        /// The attribute applies to _tableDef below, which is filled by calling initTableDef from
        /// the static field initializer. The nested Columns class also reads _tableDef, and reading
        /// it from there runs this class's static initializer first, so the columns are created
        /// against a built definition.
        /// </summary>
        [NonSerialized]

        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Null until the first read of TableName fills it.
        /// </summary>
        private static string _tableName;

        #endregion

        #region Fields

        /// <summary>
        /// Primary key of the row. A value of 0 means no key has been assigned yet, which is the
        /// case SetMaxnumKey checks for.
        /// </summary>
        private long _cryptocertkeynum;

        private long _keyprovidernum;

        private long _dynkeytype;

        private long _dynkeycontext;

        private long _derivationtype;

        /// <summary>
        /// The string and DateTime fields start at the shared defaults in FenteLor.Common.Default,
        /// while every long field starts at 0.
        /// </summary>
        private string _certificatethumbprint = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _cryptokeyguid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private long _status;

        private DateTime _expiry = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private DateTime _creationdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private DateTime _escrowdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private long _flags;

        private long _isolationid;

        private long _keylength;

        #endregion

        #region Constructors

        public cryptocertderivedkey() : base()
		{
		}

        #endregion

        #region Methods

        /// <summary>
        /// To allow the base file (generated) to access the protected method in the inherited class a wrapper is included.
        /// </summary>
        protected internal sealed override TableDefinition GetTableDefinition()
        {
            // Returns the one static definition that every instance shares.
            return _tableDef;
        }

        #endregion

        #region Properties

		public Int64 cryptocertkeynum
        {
            get
            {
                return this._cryptocertkeynum;
            }
			set
			{
                // The name passed here is the same text as ColumnNames.CRYPTOCERTKEYNUM. Each
                // setter below follows the same pattern with its own column name.
                base.setFieldIfDifferent<long>(ref this._cryptocertkeynum, value, "cryptocertkeynum");
			}
		}
		
		
		public Int64 keyprovidernum
        {
            get
            {
                return this._keyprovidernum;
            }
			set
			{
                base.setFieldIfDifferent<long>(ref this._keyprovidernum, value, "keyprovidernum");
			}
		}
		
		
		public Int64 dynkeytype
        {
            get
            {
                return this._dynkeytype;
            }
			set
			{
                base.setFieldIfDifferent<long>(ref this._dynkeytype, value, "dynkeytype");
			}
		}
		
		
		public Int64 dynkeycontext
        {
            get
            {
                return this._dynkeycontext;
            }
			set
			{
                base.setFieldIfDifferent<long>(ref this._dynkeycontext, value, "dynkeycontext");
			}
		}
		
		
		public Int64 derivationtype
        {
            get
            {
                return this._derivationtype;
            }
			set
			{
                base.setFieldIfDifferent<long>(ref this._derivationtype, value, "derivationtype");
			}
		}
		
		
		public string certificatethumbprint
        {
            get
            {
                return this._certificatethumbprint;
            }
			set
			{
                // The column holds at most 64 characters per initTableDef, and this setter does no
                // length check of its own.
                base.setFieldIfDifferent<string>(ref this._certificatethumbprint, value, "certificatethumbprint");
			}
		}
		
		
		public string initvectordata
        {
            get
            {
                return this._initvectordata;
            }
			set
			{
                // The matching column allows up to 255 characters.
                base.setFieldIfDifferent<string>(ref this._initvectordata, value, "initvectordata");
			}
		}
		
		
		public string cryptokeyguid
        {
            get
            {
                return this._cryptokeyguid;
            }
			set
			{
                // The matching column allows up to 32 characters.
                base.setFieldIfDifferent<string>(ref this._cryptokeyguid, value, "cryptokeyguid");
			}
		}
		
		
		public Int64 status
        {
            get
            {
                return this._status;
            }
			set
			{
                base.setFieldIfDifferent<long>(ref this._status, value, "status");
			}
		}
		
		
		public DateTime  expiry
        {
            get
            {
                return this._expiry;
            }
			set
			{
                // DateTime setters use the same generic helper with DateTime as the type argument.
                base.setFieldIfDifferent<DateTime>(ref this._expiry, value, "expiry");
			}
		}
		
		
		public DateTime  creationdate
        {
            get
            {
                return this._creationdate;
            }
			set
			{
                base.setFieldIfDifferent<DateTime>(ref this._creationdate, value, "creationdate");
			}
		}
		
		
		public DateTime  escrowdate
        {
            get
            {
                return this._escrowdate;
            }
			set
			{
                base.setFieldIfDifferent<DateTime>(ref this._escrowdate, value, "escrowdate");
			}
		}
		
		
		public Int64 flags
        {
            get
            {
                return this._flags;
            }
			set
			{
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
			}
		}
		
		
		public Int64 isolationid
        {
            get
            {
                return this._isolationid;
            }
			set
			{
                base.setFieldIfDifferent<long>(ref this._isolationid, value, "isolationid");
			}
		}
		
		
		public Int64 keylength
        {
            get
            {
                return this._keylength;
            }
			set
			{
                base.setFieldIfDifferent<long>(ref this._keylength, value, "keylength");
			}
		}
		

        public static string TableName
        {
            get
            {
                // typeof(...).Name yields the bare class name "cryptocertderivedkey", the same
                // name initTableDef gives the table. If two threads both see null, each stores the
                // same string, so the result does not depend on which write lands last.
                if (_tableName == null)
                {   // thread safe due to atomic operations
                    _tableName = typeof(cryptocertderivedkey).Name;
                }
                return _tableName;
            }
        }

        #endregion


        #region ColumnMaps

        /// <summary>
        /// InitializeColumns is here because cs class is derived from DataObject.
        /// This sets up mapping between the table and the object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance, so the mapper works on this object's private
            // fields by reference. The MapColumn calls follow the same order as the
            // columnDefinitions array and Columns.All.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._cryptocertkeynum, Columns.CRYPTOCERTKEYNUM);
                objectMapper.MapColumn(ref this._keyprovidernum, Columns.KEYPROVIDERNUM);
                objectMapper.MapColumn(ref this._dynkeytype, Columns.DYNKEYTYPE);
                objectMapper.MapColumn(ref this._dynkeycontext, Columns.DYNKEYCONTEXT);
                objectMapper.MapColumn(ref this._derivationtype, Columns.DERIVATIONTYPE);
                objectMapper.MapColumn(ref this._certificatethumbprint, Columns.CERTIFICATETHUMBPRINT);
                objectMapper.MapColumn(ref this._initvectordata, Columns.INITVECTORDATA);
                objectMapper.MapColumn(ref this._cryptokeyguid, Columns.CRYPTOKEYGUID);
                objectMapper.MapColumn(ref this._status, Columns.STATUS);
                objectMapper.MapColumn(ref this._expiry, Columns.EXPIRY);
                objectMapper.MapColumn(ref this._creationdate, Columns.CREATIONDATE);
                objectMapper.MapColumn(ref this._escrowdate, Columns.ESCROWDATE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._isolationid, Columns.ISOLATIONID);
                objectMapper.MapColumn(ref this._keylength, Columns.KEYLENGTH);
      
            });

        }

		/// <summary>
        /// A standard helper method to be used with legacy keys.
        /// </summary>
        /// <remarks>
        /// If the derived class specifies a non-standard key, or multi-column key, the derived class can override
        /// </remarks>
		public override void SetMaxnumKey (string dataSourceName)
		{
            // Zero is the unassigned value of a long field, so an existing key is never replaced.
            // For example, an object already holding key 42 keeps 42, while a new object still at
            // 0 gets a generated key.
            if (cryptocertkeynum == 0)
            {
                // Assigns through the property rather than the field, so the generated key goes
                // through setFieldIfDifferent like any other edit.
                cryptocertkeynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CryptoCertKeyNum);
            }		
		}

        public override bool UseNonStandardKeyGeneration
        {
            // Returns a constant false for every instance.
            get { return false; }
        }        

        /// <summary />
        public static class Columns
        {
            /// <summary>
            /// Each column object is created by name against _tableDef. The name matches a
            /// ColumnDefinition in initTableDef, and the column class (IntegerColumn, CharColumn,
            /// DateTimeColumn) follows that definition's DataType.
            /// </summary>
            public static readonly IntegerColumn CRYPTOCERTKEYNUM = DatabaseColumn.Create<IntegerColumn>("cryptocertkeynum", _tableDef);

            public static readonly IntegerColumn KEYPROVIDERNUM = DatabaseColumn.Create<IntegerColumn>("keyprovidernum", _tableDef);

            public static readonly IntegerColumn DYNKEYTYPE = DatabaseColumn.Create<IntegerColumn>("dynkeytype", _tableDef);

            public static readonly IntegerColumn DYNKEYCONTEXT = DatabaseColumn.Create<IntegerColumn>("dynkeycontext", _tableDef);

            public static readonly IntegerColumn DERIVATIONTYPE = DatabaseColumn.Create<IntegerColumn>("derivationtype", _tableDef);

            public static readonly CharColumn CERTIFICATETHUMBPRINT = DatabaseColumn.Create<CharColumn>("certificatethumbprint", _tableDef);

            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);

            public static readonly CharColumn CRYPTOKEYGUID = DatabaseColumn.Create<CharColumn>("cryptokeyguid", _tableDef);

            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

            public static readonly DateTimeColumn EXPIRY = DatabaseColumn.Create<DateTimeColumn>("expiry", _tableDef);

            public static readonly DateTimeColumn CREATIONDATE = DatabaseColumn.Create<DateTimeColumn>("creationdate", _tableDef);

            public static readonly DateTimeColumn ESCROWDATE = DatabaseColumn.Create<DateTimeColumn>("escrowdate", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            public static readonly IntegerColumn ISOLATIONID = DatabaseColumn.Create<IntegerColumn>("isolationid", _tableDef);
            
            public static readonly IntegerColumn KEYLENGTH = DatabaseColumn.Create<IntegerColumn>("keylength", _tableDef);
            
            /// <summary>
            /// Lists all fifteen columns in the same order as the field mappings and the column
            /// definitions.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CRYPTOCERTKEYNUM, KEYPROVIDERNUM, DYNKEYTYPE, DYNKEYCONTEXT, DERIVATIONTYPE, CERTIFICATETHUMBPRINT, INITVECTORDATA, CRYPTOKEYGUID, STATUS, EXPIRY, CREATIONDATE, ESCROWDATE, FLAGS, ISOLATIONID, KEYLENGTH });
        }


        /// <summary />
        public static class ColumnNames
        {
            /// <summary>
            /// The same column names as compile-time constants, usable where C# requires a
            /// constant, such as attribute arguments or switch case labels.
            /// </summary>
            public const string CRYPTOCERTKEYNUM = "cryptocertkeynum";
            public const string KEYPROVIDERNUM = "keyprovidernum";
            public const string DYNKEYTYPE = "dynkeytype";
            public const string DYNKEYCONTEXT = "dynkeycontext";
            public const string DERIVATIONTYPE = "derivationtype";
            public const string CERTIFICATETHUMBPRINT = "certificatethumbprint";
            public const string INITVECTORDATA = "initvectordata";
            public const string CRYPTOKEYGUID = "cryptokeyguid";
            public const string STATUS = "status";
            public const string EXPIRY = "expiry";
            public const string CREATIONDATE = "creationdate";
            public const string ESCROWDATE = "escrowdate";
            public const string FLAGS = "flags";
            public const string ISOLATIONID = "isolationid";
            public const string KEYLENGTH = "keylength";

        }
        #endregion


        #region IDataObjectDefinition
        /// <summary>
        /// Runs once, from the static initializer of _tableDef. Each ColumnDefinition pairs a
        /// column name and DataType with Property, which holds the exact private field name,
        /// leading underscore included.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition columnDef0001 = new ColumnDefinition("cryptocertkeynum", DataType.Integer);
            	columnDef0001.Property = "_cryptocertkeynum";
			// The only column marked primary. It is also the only one with a nonzero MaxNumKey,
			// while every other column here sets 0.
			columnDef0001.IsPrimary = true;
			columnDef0001.IsIdentity = false;
			columnDef0001.MaxNumKey = 1419;
	

            ColumnDefinition columnDef0002 = new ColumnDefinition("keyprovidernum", DataType.Integer);
            	columnDef0002.Property = "_keyprovidernum";
			columnDef0002.IsPrimary = false;
			columnDef0002.IsIdentity = false;
			columnDef0002.MaxNumKey = 0;
	

            ColumnDefinition columnDef0003 = new ColumnDefinition("dynkeytype", DataType.Integer);
            	columnDef0003.Property = "_dynkeytype";
			columnDef0003.IsPrimary = false;
			columnDef0003.IsIdentity = false;
			columnDef0003.MaxNumKey = 0;
	

            ColumnDefinition columnDef0004 = new ColumnDefinition("dynkeycontext", DataType.Integer);
            	columnDef0004.Property = "_dynkeycontext";
			columnDef0004.IsPrimary = false;
			columnDef0004.IsIdentity = false;
			columnDef0004.MaxNumKey = 0;
	

            ColumnDefinition columnDef0005 = new ColumnDefinition("derivationtype", DataType.Integer);
            	columnDef0005.Property = "_derivationtype";
			columnDef0005.IsPrimary = false;
			columnDef0005.IsIdentity = false;
			columnDef0005.MaxNumKey = 0;
	

            // Character columns take a maximum length as the third argument: 64 here, 255 for
            // initvectordata and 32 for cryptokeyguid.
            ColumnDefinition columnDef0006 = new ColumnDefinition("certificatethumbprint", DataType.Character, 64);
            	columnDef0006.Property = "_certificatethumbprint";
			columnDef0006.IsPrimary = false;
			columnDef0006.IsIdentity = false;
			columnDef0006.MaxNumKey = 0;
	

            ColumnDefinition columnDef0007 = new ColumnDefinition("initvectordata", DataType.Character, 255);
            	columnDef0007.Property = "_initvectordata";
			columnDef0007.IsPrimary = false;
			columnDef0007.IsIdentity = false;
			columnDef0007.MaxNumKey = 0;
	

            ColumnDefinition columnDef0008 = new ColumnDefinition("cryptokeyguid", DataType.Character, 32);
            	columnDef0008.Property = "_cryptokeyguid";
			columnDef0008.IsPrimary = false;
			columnDef0008.IsIdentity = false;
			columnDef0008.MaxNumKey = 0;
	

            ColumnDefinition columnDef0009 = new ColumnDefinition("status", DataType.Integer);
            	columnDef0009.Property = "_status";
			columnDef0009.IsPrimary = false;
			columnDef0009.IsIdentity = false;
			columnDef0009.MaxNumKey = 0;
	

            // DateTime columns, like the integer ones, are declared without a length.
            ColumnDefinition columnDef0010 = new ColumnDefinition("expiry", DataType.DateTime);
            	columnDef0010.Property = "_expiry";
			columnDef0010.IsPrimary = false;
			columnDef0010.IsIdentity = false;
			columnDef0010.MaxNumKey = 0;
	

            ColumnDefinition columnDef0011 = new ColumnDefinition("creationdate", DataType.DateTime);
            	columnDef0011.Property = "_creationdate";
			columnDef0011.IsPrimary = false;
			columnDef0011.IsIdentity = false;
			columnDef0011.MaxNumKey = 0;
	

            ColumnDefinition columnDef0012 = new ColumnDefinition("escrowdate", DataType.DateTime);
            	columnDef0012.Property = "_escrowdate";
			columnDef0012.IsPrimary = false;
			columnDef0012.IsIdentity = false;
			columnDef0012.MaxNumKey = 0;
	

            ColumnDefinition columnDef0013 = new ColumnDefinition("flags", DataType.Integer);
            	columnDef0013.Property = "_flags";
			columnDef0013.IsPrimary = false;
			columnDef0013.IsIdentity = false;
			columnDef0013.MaxNumKey = 0;
	

            ColumnDefinition columnDef0014 = new ColumnDefinition("isolationid", DataType.Integer);
            	columnDef0014.Property = "_isolationid";
			columnDef0014.IsPrimary = false;
			columnDef0014.IsIdentity = false;
			columnDef0014.MaxNumKey = 0;
	

            ColumnDefinition columnDef0015 = new ColumnDefinition("keylength", DataType.Integer);
            	columnDef0015.Property = "_keylength";
			columnDef0015.IsPrimary = false;
			columnDef0015.IsIdentity = false;
			columnDef0015.MaxNumKey = 0;
	

            // The length of 15 matches the number of definitions above. A new column needs a
            // larger array and another assignment, otherwise its slot is missing or the assignment
            // throws IndexOutOfRangeException.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[15];
   			columnDefinitions[0] = columnDef0001;
			columnDefinitions[1] = columnDef0002;
			columnDefinitions[2] = columnDef0003;
			columnDefinitions[3] = columnDef0004;
			columnDefinitions[4] = columnDef0005;
			columnDefinitions[5] = columnDef0006;
			columnDefinitions[6] = columnDef0007;
			columnDefinitions[7] = columnDef0008;
			columnDefinitions[8] = columnDef0009;
			columnDefinitions[9] = columnDef0010;
			columnDefinitions[10] = columnDef0011;
			columnDefinitions[11] = columnDef0012;
			columnDefinitions[12] = columnDef0013;
			columnDefinitions[13] = columnDef0014;
			columnDefinitions[14] = columnDef0015;
			
            // indexes

            IndexDefinition indexDef00001 = new IndexDefinition("cryptocertderivedkey1", new ColumnDefinition[] { columnDef0001 }, DbSpace.Index);
            // Only this index is marked unique, which allows one row per cryptocertkeynum. The
            // other two indexes set no IsUnique value here.
            indexDef00001.IsUnique = true;

            // Composite index over keyprovidernum, status and isolationid, in that order.
            IndexDefinition indexDef00002 = new IndexDefinition("cryptocertderivedkey2", new ColumnDefinition[] { columnDef0002, columnDef0009, columnDef0014 }, DbSpace.Index);


            // Composite index over keyprovidernum and cryptokeyguid, in that order.
            IndexDefinition indexDef00003 = new IndexDefinition("cryptocertderivedkey3", new ColumnDefinition[] { columnDef0002, columnDef0008 }, DbSpace.Index);


	        IndexDefinition[] indexDefinitions = new IndexDefinition[3];
			indexDefinitions[0] = indexDef00001;
			indexDefinitions[1] = indexDef00002;
			indexDefinitions[2] = indexDef00003;

	        // Bundles the columns and indexes under the table name and the class type. The table
	        // is placed in DbSpace.Dataspace, while its indexes were given DbSpace.Index.
	        return new TableDefinition("cryptocertderivedkey", columnDefinitions, indexDefinitions, DbSpace.Dataspace, typeof(cryptocertderivedkey), "dranerel");
        }
        #endregion

    
    }
}
