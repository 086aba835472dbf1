/*
 * Maps one row of the searchspace table onto a serializable DataObject with ten typed columns: a
 * numeric key, a name, creator and owner user numbers, a path, a size in kilobytes, an item count,
 * flags and two timestamps. One static TableDefinition built by initTableDef describes the
 * columns, the key and the index. GetTableDefinition hands that definition to the base class, and
 * the nested Columns objects are created against it. InitializeColumns binds each private field by
 * reference to its column, while the public properties send every write through
 * setFieldIfDifferent. SetMaxnumKey fills in the key from KeyGenerator only while it is still 0.
 */
using System;
using System.Data.Common;

using Meldanix.Types;
using Meldanix.Data;
using Meldanix.ADCU;
namespace FenteLor
{
	/// <summary>
	/// Sealed row class for searchspace; every instance shares the single static _tableDef, so
	/// column layout changes belong in initTableDef rather than in per-instance state.
	/// </summary>
	[Serializable]
	public sealed class searchspace: DataObject
	{
		#region Base Class Members
		/// <summary>
		/// Returns the static definition built once by initTableDef when the type initializes, so
		/// every instance reports the same object.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion
		#region Public Properties:

        /// <summary>
        /// Primary key of the row; the value 0 (the default of the long backing field) is what
        /// SetMaxnumKey treats as not yet assigned.
        /// </summary>
        public long searchspacenum
        {
            get
            {
                return _searchspacenum;
            }
            set
            {
                // Each setter hands the backing field by reference together with the property
                // name, so the base class's setFieldIfDifferent decides whether and how the field
                // is written.
                setFieldIfDifferent(ref _searchspacenum, value, nameof(searchspacenum));
            }
        }
		
        public string searchspacename
        {
            get
            {
                return _searchspacename;
            }
            set
            {
                setFieldIfDifferent(ref _searchspacename, value, nameof(searchspacename));
            }
        }
		
        public long creatorusernum
        {
            get
            {
                return _creatorusernum;
            }
            set
            {
                setFieldIfDifferent(ref _creatorusernum, value, nameof(creatorusernum));
            }
        }
		
        public long ownerusernum
        {
            get
            {
                return _ownerusernum;
            }
            set
            {
                setFieldIfDifferent(ref _ownerusernum, value, nameof(ownerusernum));
            }
        }
		
        public System.DateTime datecreated
        {
            get
            {
                return _datecreated;
            }
            set
            {
                setFieldIfDifferent(ref _datecreated, value, nameof(datecreated));
            }
        }
		
        public string veritypath
        {
            get
            {
                return _veritypath;
            }
            set
            {
                setFieldIfDifferent(ref _veritypath, value, nameof(veritypath));
            }
        }
		
        public long spaceusedkbytes
        {
            get
            {
                return _spaceusedkbytes;
            }
            set
            {
                setFieldIfDifferent(ref _spaceusedkbytes, value, nameof(spaceusedkbytes));
            }
        }
		
        public long totalitems
        {
            get
            {
                return _totalitems;
            }
            set
            {
                setFieldIfDifferent(ref _totalitems, value, nameof(totalitems));
            }
        }
		
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }
		
        public System.DateTime lastupdate
        {
            get
            {
                return _lastupdate;
            }
            set
            {
                setFieldIfDifferent(ref _lastupdate, value, nameof(lastupdate));
            }
        }
		
		#endregion
        #region Table And Column Name Statics

        /// <summary>
        /// Computed on first access from the class name and cached in _tableName;
        /// typeof(searchspace).Name gives "searchspace", the same name initTableDef passes to
        /// TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(searchspace).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Plain string constants for the column names; each must stay identical to the name used
        /// in Columns and in initTableDef, or lookups by name will not match the definition.
        /// </summary>
        public static class ColumnNames
        {
            public const string SEARCHSPACENUM = "searchspacenum";
            public const string SEARCHSPACENAME = "searchspacename";
            public const string CREATORUSERNUM = "creatorusernum";
            public const string OWNERUSERNUM = "ownerusernum";
            public const string DATECREATED = "datecreated";
            public const string VERITYPATH = "veritypath";
            public const string SPACEUSEDKBYTES = "spaceusedkbytes";
            public const string TOTALITEMS = "totalitems";
            public const string FLAGS = "flags";
            public const string LASTUPDATE = "lastupdate";
        }

        #endregion
        #region Column Builder

        /// <summary>
        /// Reading _tableDef from these initializers runs searchspace's static initializer first,
        /// so initTableDef has already produced the definition before any column object is created
        /// against it.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn SEARCHSPACENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("searchspacenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn SEARCHSPACENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("searchspacename", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CREATORUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("creatorusernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OWNERUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ownerusernum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn DATECREATED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datecreated", _tableDef);
            public static readonly Meldanix.Data.CharColumn VERITYPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("veritypath", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SPACEUSEDKBYTES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("spaceusedkbytes", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TOTALITEMS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("totalitems", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn LASTUPDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("lastupdate", _tableDef);
            /// <summary>
            /// Groups all ten columns in the same order as colList in initTableDef, for callers
            /// that need every column at once.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(SEARCHSPACENUM, SEARCHSPACENAME, CREATORUSERNUM, OWNERUSERNUM, DATECREATED, VERITYPATH, SPACEUSEDKBYTES, TOTALITEMS, FLAGS, LASTUPDATE);
        }

        #endregion
        #region DataObject Base Functions
        /// <summary>
        /// Registers a map action instead of copying values now; the mapper receives each private
        /// field by reference, so it reads and writes the fields directly and bypasses the property
        /// setters and setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _searchspacenum, Columns.SEARCHSPACENUM);
                objectMapper.MapColumn(ref _searchspacename, Columns.SEARCHSPACENAME);
                objectMapper.MapColumn(ref _creatorusernum, Columns.CREATORUSERNUM);
                objectMapper.MapColumn(ref _ownerusernum, Columns.OWNERUSERNUM);
                objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
                objectMapper.MapColumn(ref _veritypath, Columns.VERITYPATH);
                objectMapper.MapColumn(ref _spaceusedkbytes, Columns.SPACEUSEDKBYTES);
                objectMapper.MapColumn(ref _totalitems, Columns.TOTALITEMS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                // Every field declared in initTableDef is mapped here; a column added to the
                // definition needs a matching MapColumn line or its value is never transferred.
                objectMapper.MapColumn(ref _lastupdate, Columns.LASTUPDATE);});
        }

        
        /// <summary>
        /// Set the maximum key values
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
			// Only an unassigned key (0) is replaced, so a row that already carries a key keeps it
			// when this is called again.
			if( this.searchspacenum == 0 ) 
            {
				// Assigns through the property rather than the field, so the new key also goes
				// through setFieldIfDifferent.
				this.searchspacenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SearchSpaceNum);
			}
		}
		/// <summary>
		///  Allows derived classes to override the standard key generation rules 
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Returning false keeps this class on the standard key-generation path, which for this
			// table uses SetMaxnumKey above.
			get {return false;}
		}
        #endregion
        #region Table Definition

        /// <summary>
        /// Builds the static definition once, during type initialization through the _tableDef
        /// initializer.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Each entry's Property string names the private backing field, not the public
            // property, so renaming a field requires updating the string here. searchspacenum is
            // the only primary column, and the two text columns are limited to 50 and 255
            // characters.
            ColumnDefinition[] colList = new ColumnDefinition[10]
            {
				new ColumnDefinition("searchspacenum", DataType.Integer){Property="_searchspacenum",IsPrimary=true, IsIdentity=false, MaxNumKey=222 },
				new ColumnDefinition("searchspacename", DataType.Char, 50){Property="_searchspacename",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("creatorusernum", DataType.Integer){Property="_creatorusernum",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("ownerusernum", DataType.Integer){Property="_ownerusernum",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("datecreated", DataType.DateTime){Property="_datecreated",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("veritypath", DataType.Char, 255){Property="_veritypath",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("spaceusedkbytes", DataType.Integer){Property="_spaceusedkbytes",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("totalitems", DataType.Integer){Property="_totalitems",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("flags", DataType.Integer){Property="_flags",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("lastupdate", DataType.DateTime){Property="_lastupdate",IsPrimary=false, IsIdentity=false, MaxNumKey=0 }};
            // Defines a single index, searchspace1, over the key column alone (colList[0]), placed
            // in the same DbSpace as the table.
            IndexDefinition[] indexList = new IndexDefinition[] { new IndexDefinition("searchspace1", new ColumnDefinition[] { colList[0] }, DbSpace.Space8) };

            // Passing typeof(searchspace) ties the definition to this class, which is the type the
            // mapper works with.
            return new TableDefinition("searchspace", colList, indexList, DbSpace.Space8, typeof(searchspace), "dranerel");
        }
        #endregion

        /// <summary>
        /// Public parameterless constructor; it leaves the numeric fields at 0, including the key,
        /// and the other fields at the defaults set below.
        /// </summary>
        public searchspace() { } // Blank Constructor
        #region Class Members

        /// <summary>
        /// The long fields start at 0, which SetMaxnumKey relies on to recognise a key that has not
        /// been assigned yet.
        /// </summary>
        long _searchspacenum;
        long _creatorusernum;
        long _ownerusernum;
        long _spaceusedkbytes;
        long _totalitems;
        long _flags;
        /// <summary>
        /// Text and date fields start from the shared Common.Default values instead of null or the
        /// DateTime default.
        /// </summary>
        string _searchspacename = Common.Default.ONBASE_DEFAULT_STRING;
        DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
        string _veritypath = Common.Default.ONBASE_DEFAULT_STRING;
        DateTime _lastupdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        #endregion
        #region Static Class Members
        /// <summary>
        /// Static field, so its initializer runs once per type; it must be set before Columns is
        /// used, and the static read from Columns guarantees that.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        #endregion
    }
}
