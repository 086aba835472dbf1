/*
 * Maps rows of the searchspacehist table onto a DataObject. A static TableDefinition built by
 * initTableDef describes seven columns and one index; GetTableDefinition hands it to the base
 * class, and the Columns handles are created from that same definition. InitializeColumns binds
 * each private field to its column by reference, and every property setter routes changes through
 * setFieldIfDifferent. SetMaxnumKey has an empty body and no column is marked primary, so no key
 * is ever generated and every value, searchspacenum included, comes from the caller.
 */
using System;
using System.Data.Common;

using Meldanix.Types;
using Meldanix.Data;
using Meldanix.ADCU;
namespace FenteLor
{
	/// <summary>
	/// Maps one row of the searchspacehist table, which has no primary key; rows are tied to a
	/// search space only through searchspacenum.
	/// </summary>
	[Serializable]
	public sealed class searchspacehist: DataObject
	{
		#region Base Class Members
		/// <summary>
		/// Every instance returns the same static definition, built once when the type initializes.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion
		#region Public Properties:

        /// <summary>
        /// Starts at zero and nothing in this class assigns it, so a history row saved without
        /// setting it carries searchspacenum 0.
        /// </summary>
        public long searchspacenum
        {
            get
            {
                return _searchspacenum;
            }
            set
            {
                setFieldIfDifferent(ref _searchspacenum, value, nameof(searchspacenum));
            }
        }
		
        public string emailsubject
        {
            get
            {
                return _emailsubject;
            }
            set
            {
                setFieldIfDifferent(ref _emailsubject, value, nameof(emailsubject));
            }
        }
		
        public System.DateTime datemodified
        {
            get
            {
                return _datemodified;
            }
            set
            {
                setFieldIfDifferent(ref _datemodified, value, nameof(datemodified));
            }
        }
		
        /// <summary>
        /// startdate and enddate are set independently; nothing here checks that one comes before
        /// the other.
        /// </summary>
        public System.DateTime startdate
        {
            get
            {
                return _startdate;
            }
            set
            {
                setFieldIfDifferent(ref _startdate, value, nameof(startdate));
            }
        }
		
        public System.DateTime enddate
        {
            get
            {
                return _enddate;
            }
            set
            {
                setFieldIfDifferent(ref _enddate, value, nameof(enddate));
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
		
        public string reciplist
        {
            get
            {
                return _reciplist;
            }
            set
            {
                setFieldIfDifferent(ref _reciplist, value, nameof(reciplist));
            }
        }
		
		#endregion
        #region Table And Column Name Statics

        /// <summary>
        /// Lazily cached class name, which gives "searchspacehist", the same text as the literal
        /// passed to TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Not locked; two threads arriving together both store the same string, so a race
                // only repeats the work.
                if (_tableName == null)
                {
                    _tableName = typeof(searchspacehist).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Plain compile-time strings that can be used without touching _tableDef, unlike the
        /// Columns handles, whose initializers read it.
        /// </summary>
        public static class ColumnNames
        {
            public const string SEARCHSPACENUM = "searchspacenum";
            public const string EMAILSUBJECT = "emailsubject";
            public const string DATEMODIFIED = "datemodified";
            public const string STARTDATE = "startdate";
            public const string ENDDATE = "enddate";
            public const string FLAGS = "flags";
            public const string RECIPLIST = "reciplist";
        }

        #endregion
        #region Column Builder

        /// <summary>
        /// Reading any member here first reads searchspacehist._tableDef, which runs the outer
        /// type's static initializer, so initTableDef has finished before these Create calls use
        /// the definition.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn SEARCHSPACENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("searchspacenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn EMAILSUBJECT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("emailsubject", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn DATEMODIFIED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datemodified", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn STARTDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("startdate", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn ENDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("enddate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// RECIPLIST is a VarcharColumn to match its Varchar definition; the other text column
            /// is a CharColumn.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn RECIPLIST = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("reciplist", _tableDef);
            /// <summary>
            /// Lists the seven handles in the same order as colList and the map action.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(SEARCHSPACENUM, EMAILSUBJECT, DATEMODIFIED, STARTDATE, ENDDATE, FLAGS, RECIPLIST);
        }

        #endregion
        #region DataObject Base Functions
        /// <summary>
        /// The mapping is given to the builder as a lambda that captures this instance, so each ref
        /// points at this object's own fields whenever the builder runs it.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Fields and columns are bound by reference; any field left out of this lambda is
            // neither read nor written.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _searchspacenum, Columns.SEARCHSPACENUM);
                objectMapper.MapColumn(ref _emailsubject, Columns.EMAILSUBJECT);
                objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
                objectMapper.MapColumn(ref _startdate, Columns.STARTDATE);
                objectMapper.MapColumn(ref _enddate, Columns.ENDDATE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _reciplist, Columns.RECIPLIST);});
        }

        
        /// <summary>
        /// Set the maximum key values
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
			
		}
		/// <summary>
		///  Allows derived classes to override the standard key generation rules 
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Keeps the standard key rules; every column here has IsPrimary false and MaxNumKey 0,
			// so those rules have no key column to fill.
			get {return false;}
		}
        #endregion
        #region Table Definition

        /// <summary>
        /// Called once, from the _tableDef field initializer; each definition's Property string
        /// names the private field it backs, for example "_reciplist" for reciplist.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // reciplist is the only Varchar column, up to 64000 characters; emailsubject is a
            // fixed Char of 255.
            ColumnDefinition[] colList = new ColumnDefinition[7]
            {
				new ColumnDefinition("searchspacenum", DataType.Integer){Property="_searchspacenum",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("emailsubject", DataType.Char, 255){Property="_emailsubject",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("datemodified", DataType.DateTime){Property="_datemodified",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("startdate", DataType.DateTime){Property="_startdate",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("enddate", DataType.DateTime){Property="_enddate",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("flags", DataType.Integer){Property="_flags",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("reciplist", DataType.Varchar, 64000){Property="_reciplist",IsPrimary=false, IsIdentity=false, MaxNumKey=0 }};
            // The index on searchspacenum is not marked unique here, and several history rows may
            // share one search space.
            IndexDefinition[] indexList = new IndexDefinition[] { new IndexDefinition("searchspacehist1", new ColumnDefinition[] { colList[0] }, DbSpace.Space10) };

            // Literal table name must match TableName, which is taken from the class name.
            return new TableDefinition("searchspacehist", colList, indexList, DbSpace.Space10, typeof(searchspacehist), "dranerel");
        }
        #endregion

        /// <summary>
        /// Leaves every field at its initializer value, so a new object has searchspacenum 0 and
        /// flags 0 and the shared defaults for text and dates.
        /// </summary>
        public searchspacehist() { } // Blank Constructor
        #region Class Members

        long _searchspacenum;
        /// <summary>
        /// Held as a plain integer; this class gives its bits no meaning.
        /// </summary>
        long _flags;
        /// <summary>
        /// Text and date fields begin at the shared defaults; searchspacenum starts at zero until
        /// the caller assigns it.
        /// </summary>
        string _emailsubject = Common.Default.ONBASE_DEFAULT_STRING;
        DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;
        DateTime _startdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        DateTime _enddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        string _reciplist = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region Static Class Members
        /// <summary>
        /// Shared by all instances and read by both GetTableDefinition and the Columns statics; it
        /// is assigned before either can run.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        private static string _tableName;
        #endregion
    }
}
