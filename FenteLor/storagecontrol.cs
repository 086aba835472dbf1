/*
 * Maps one row of the storagecontrol table onto a serializable DataObject with six columns: a
 * storage number used as the primary key, a name, a copy count, a current volume number, a
 * subdirectory number and a file count. GetTableDefinition returns the static definition built by
 * initTableDef, which declares the key but no index. InitializeColumns binds each private field by
 * reference to its column object in Columns, and the property setters go through
 * setFieldIfDifferent. Before a save, SetMaxnumKey obtains a legacy key from KeyGenerator whenever
 * storagenum is still 0.
 */
using System;
using System.Data.Common;

using Meldanix.Types;
using Meldanix.Data;
using Meldanix.ADCU;
namespace FenteLor
{
	/// <summary>
	/// All instances share the one static _tableDef; a new column needs edits in initTableDef,
	/// Columns, ColumnNames, the properties, the fields and InitializeColumns.
	/// </summary>
	[Serializable]
	public sealed class storagecontrol: DataObject
	{
		#region Base Class Members
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion
		#region Public Properties:

        /// <summary>
        /// Primary key; 0 marks it as unassigned for SetMaxnumKey.
        /// </summary>
        public long storagenum
        {
            get
            {
                return _storagenum;
            }
            set
            {
                // Passes the field by reference plus its name, so setFieldIfDifferent in the base
                // class controls the actual write.
                setFieldIfDifferent(ref _storagenum, value, nameof(storagenum));
            }
        }
		
        public string storagename
        {
            get
            {
                return _storagename;
            }
            set
            {
                setFieldIfDifferent(ref _storagename, value, nameof(storagename));
            }
        }
		
        public long numbercopies
        {
            get
            {
                return _numbercopies;
            }
            set
            {
                setFieldIfDifferent(ref _numbercopies, value, nameof(numbercopies));
            }
        }
		
        public long currentvolumenum
        {
            get
            {
                return _currentvolumenum;
            }
            set
            {
                setFieldIfDifferent(ref _currentvolumenum, value, nameof(currentvolumenum));
            }
        }
		
        public long subdirnum
        {
            get
            {
                return _subdirnum;
            }
            set
            {
                setFieldIfDifferent(ref _subdirnum, value, nameof(subdirnum));
            }
        }
		
        public long numfiles
        {
            get
            {
                return _numfiles;
            }
            set
            {
                setFieldIfDifferent(ref _numfiles, value, nameof(numfiles));
            }
        }
		
		#endregion
        #region Table And Column Name Statics

        /// <summary>
        /// Lazily set to the class name "storagecontrol", which matches the table name given to
        /// TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(storagecontrol).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Each constant must match the column name used in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string STORAGENUM = "storagenum";
            public const string STORAGENAME = "storagename";
            public const string NUMBERCOPIES = "numbercopies";
            public const string CURRENTVOLUMENUM = "currentvolumenum";
            public const string SUBDIRNUM = "subdirnum";
            public const string NUMFILES = "numfiles";
        }

        #endregion
        #region Column Builder

        /// <summary>
        /// The read of _tableDef triggers storagecontrol's type initializer first, so initTableDef
        /// has run before these columns are created.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn STORAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("storagenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn STORAGENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("storagename", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn NUMBERCOPIES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("numbercopies", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CURRENTVOLUMENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("currentvolumenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SUBDIRNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("subdirnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn NUMFILES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("numfiles", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(STORAGENUM, STORAGENAME, NUMBERCOPIES, CURRENTVOLUMENUM, SUBDIRNUM, NUMFILES);
        }

        #endregion
        #region DataObject Base Functions
        /// <summary>
        /// Fields are bound by reference, so mapped values go straight into the fields without
        /// passing through the property setters.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _storagenum, Columns.STORAGENUM);
                objectMapper.MapColumn(ref _storagename, Columns.STORAGENAME);
                objectMapper.MapColumn(ref _numbercopies, Columns.NUMBERCOPIES);
                objectMapper.MapColumn(ref _currentvolumenum, Columns.CURRENTVOLUMENUM);
                objectMapper.MapColumn(ref _subdirnum, Columns.SUBDIRNUM);
                objectMapper.MapColumn(ref _numfiles, Columns.NUMFILES);});
        }

        
        /// <summary>
        /// Set the maximum key values
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
			// Keeps any non-zero key, so calling this on a row that already has a storage number
			// leaves it unchanged.
			if( this.storagenum == 0 ) 
            {
				// Key comes from KeyGenerator for this data source under LegacyKeys.StorageNum,
				// and is stored through the property so setFieldIfDifferent applies.
				this.storagenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.StorageNum);
    
			}
		}
		/// <summary>
		///  Allows derived classes to override the standard key generation rules 
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// False keeps the standard key-generation path, which here means the SetMaxnumKey
			// override above.
			get {return false;}
		}
        #endregion
        #region Table Definition

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // storagenum is the only primary column; storagename allows up to 100 characters; each
            // Property string is the private field name, which the mapper relies on.
            ColumnDefinition[] colList = new ColumnDefinition[6]
            {
				new ColumnDefinition("storagenum", DataType.Integer){Property="_storagenum",IsPrimary=true, IsIdentity=false, MaxNumKey=227 },
				new ColumnDefinition("storagename", DataType.Char, 100){Property="_storagename",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("numbercopies", DataType.Integer){Property="_numbercopies",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("currentvolumenum", DataType.Integer){Property="_currentvolumenum",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("subdirnum", DataType.Integer){Property="_subdirnum",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("numfiles", DataType.Integer){Property="_numfiles",IsPrimary=false, IsIdentity=false, MaxNumKey=0 }};
            // Empty array: unlike the other tables, no index is declared, not even on the primary
            // key column.
            IndexDefinition[] indexList = new IndexDefinition[] {  };

            // Same DbSpace as searchspace; typeof(storagecontrol) binds the definition to this
            // class.
            return new TableDefinition("storagecontrol", colList, indexList, DbSpace.Space8, typeof(storagecontrol), "dranerel");
        }
        #endregion

        public storagecontrol() { } // Blank Constructor
        #region Class Members

        /// <summary>
        /// Numeric fields default to 0, which is the unassigned state SetMaxnumKey looks for in
        /// _storagenum.
        /// </summary>
        long _storagenum;
        long _numbercopies;
        long _currentvolumenum;
        long _subdirnum;
        long _numfiles;
        string _storagename = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region Static Class Members
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        #endregion
    }
}
