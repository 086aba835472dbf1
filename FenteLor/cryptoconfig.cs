/*
 * Maps the cryptoconfig table, four integer columns, onto a sealed DataObject in the same way as
 * cryptocertderivedkey. It uses private long fields behind properties whose setters call the base
 * setFieldIfDifferent, a static TableDefinition built once by initTableDef, and an
 * InitializeColumns delegate binding each field to its Columns entry. The table declares no
 * primary key and no indexes, and SetMaxnumKey does nothing.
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
    /// IDataObject.Table = "cryptoconfig" </summary>
    /// <remarks>
    /// Used to store configuration options for an OnBase system that enable encryption.
    /// </remarks>
	[Serializable()]
	public sealed partial class cryptoconfig : DataObject
	{
        #region Static Fields

        /// <summary>
        /// The attribute applies to _tableDef, which initTableDef fills during static
        /// initialization, before the Columns class reads it.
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
        /// All four fields start at 0 until the mapper or a setter changes them.
        /// </summary>
        private long _versioncompat;

        private long _encryptionsuite;

        private long _enforcementlevel;

        private long _flags;

        #endregion

        #region Constructors

        public cryptoconfig() : base()
		{
		}

        #endregion

        #region Methods

        /// <summary>
        /// To allow the base file (generated) to access the protected method in the inherited class a wrapper is included.
        /// </summary>
        protected internal sealed override TableDefinition GetTableDefinition()
        {
            // Returns the static definition shared by every instance.
            return _tableDef;
        }

        #endregion

        #region Properties

		public Int64 versioncompat
        {
            get
            {
                return this._versioncompat;
            }
			set
			{
                // The name passed here matches ColumnNames.VERSIONCOMPAT, and each setter below
                // passes its own column name the same way.
                base.setFieldIfDifferent<long>(ref this._versioncompat, value, "versioncompat");
			}
		}
		
		
		public Int64 encryptionsuite
        {
            get
            {
                return this._encryptionsuite;
            }
			set
			{
                base.setFieldIfDifferent<long>(ref this._encryptionsuite, value, "encryptionsuite");
			}
		}
		
		
		public Int64 enforcementlevel
        {
            get
            {
                return this._enforcementlevel;
            }
			set
			{
                base.setFieldIfDifferent<long>(ref this._enforcementlevel, value, "enforcementlevel");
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
		

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {   // thread safe due to atomic operations
                    // Resolves to "cryptoconfig", the same name initTableDef gives the table.
                    _tableName = typeof(cryptoconfig).Name;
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
            // The delegate captures this instance and binds its four fields by reference, in the
            // same order as the column definitions.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._versioncompat, Columns.VERSIONCOMPAT);
                objectMapper.MapColumn(ref this._encryptionsuite, Columns.ENCRYPTIONSUITE);
                objectMapper.MapColumn(ref this._enforcementlevel, Columns.ENFORCEMENTLEVEL);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
      
            });

        }

		/// <summary>
        /// A standard helper method to be used with legacy keys.
        /// </summary>
        /// <remarks>
        /// This table has no legacy key, so nothing is assigned.
        /// </remarks>
		public override void SetMaxnumKey (string dataSourceName)
		{
            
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
            /// Created by name against _tableDef, and each name matches a ColumnDefinition in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn VERSIONCOMPAT = DatabaseColumn.Create<IntegerColumn>("versioncompat", _tableDef);

            public static readonly IntegerColumn ENCRYPTIONSUITE = DatabaseColumn.Create<IntegerColumn>("encryptionsuite", _tableDef);

            public static readonly IntegerColumn ENFORCEMENTLEVEL = DatabaseColumn.Create<IntegerColumn>("enforcementlevel", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// Lists all four columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { VERSIONCOMPAT, ENCRYPTIONSUITE, ENFORCEMENTLEVEL, FLAGS });
        }


        /// <summary />
        public static class ColumnNames
        {
            /// <summary>
            /// The same column names as compile-time constants.
            /// </summary>
            public const string VERSIONCOMPAT = "versioncompat";
            public const string ENCRYPTIONSUITE = "encryptionsuite";
            public const string ENFORCEMENTLEVEL = "enforcementlevel";
            public const string FLAGS = "flags";

        }
        #endregion


        #region IDataObjectDefinition
        internal static TableDefinition initTableDef() {
            ColumnDefinition columnDef0001 = new ColumnDefinition("versioncompat", DataType.Integer);
            	columnDef0001.Property = "_versioncompat";
			// No column here is primary, and every MaxNumKey is 0, which fits the empty
			// SetMaxnumKey.
			columnDef0001.IsPrimary = false;
			columnDef0001.IsIdentity = false;
			columnDef0001.MaxNumKey = 0;
	

            ColumnDefinition columnDef0002 = new ColumnDefinition("encryptionsuite", DataType.Integer);
            	columnDef0002.Property = "_encryptionsuite";
			columnDef0002.IsPrimary = false;
			columnDef0002.IsIdentity = false;
			columnDef0002.MaxNumKey = 0;
	

            ColumnDefinition columnDef0003 = new ColumnDefinition("enforcementlevel", DataType.Integer);
            	columnDef0003.Property = "_enforcementlevel";
			columnDef0003.IsPrimary = false;
			columnDef0003.IsIdentity = false;
			columnDef0003.MaxNumKey = 0;
	

            ColumnDefinition columnDef0004 = new ColumnDefinition("flags", DataType.Integer);
            	columnDef0004.Property = "_flags";
			columnDef0004.IsPrimary = false;
			columnDef0004.IsIdentity = false;
			columnDef0004.MaxNumKey = 0;
	

            // The length of 4 matches the four definitions above.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[4];
   			columnDefinitions[0] = columnDef0001;
			columnDefinitions[1] = columnDef0002;
			columnDefinitions[2] = columnDef0003;
			columnDefinitions[3] = columnDef0004;
			
            // indexes

	        IndexDefinition[] indexDefinitions = new IndexDefinition[0];


	        // An empty index array is passed instead of null, so the table is defined with no
	        // indexes at all.
	        return new TableDefinition("cryptoconfig", columnDefinitions, indexDefinitions, DbSpace.Dataspace, typeof(cryptoconfig), "dranerel");
        }
        #endregion

    
    }
}
