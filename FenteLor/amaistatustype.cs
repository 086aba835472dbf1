/*
 * Maps one row of the amaistatustype table onto six private fields and describes that table's
 * schema. initTableDef runs once, when the class is first initialized, and its result is kept in
 * the static _tableDef. GetTableDefinition hands that definition back, and every entry in Columns
 * reads it to turn a column name into a typed column object. InitializeColumns then links each
 * field to its Columns entry, while the public properties read the fields directly and write them
 * through setFieldIfDifferent. SetMaxnumKey is the one step that fills a field by itself: it draws
 * a primary key number from a legacy key counter when the key is still 0.
 */
using System;
using System.ComponentModel;
using System.IO;
using Meldanix.Data;
using Meldanix.Core.Configuration;
using Meldanix.Core.Security;
using System.Collections.Concurrent;

namespace FenteLor
{
    /// <summary>
    /// Represents a row in the amaistatustype table.
    /// </summary>
    [Serializable]
    public sealed class amaistatustype : DataObject
    {
        #region Member Variables

        /// <summary>
        /// Primary key value; 0 marks a row that has no number yet, and SetMaxnumKey relies on
        /// that.
        /// </summary>
        private long _amaistatustypenum;
        /// <summary>
        /// The name starts at the shared default string, so it is never null on a new row.
        /// </summary>
        private string _amaistatustypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// These integer columns have no index or key of their own, so the schema puts no
        /// constraint on their values; like every long field here, they start at 0.
        /// </summary>
        private long _amaistlgiconitemnum;
        private long _amaistsmiconitemnum;
        private long _flags;
        private long _amstatustype;

        #endregion

        #region Public Properties
        #region Generated Properties

        /// <summary>
        /// Returns the shared static definition, so every instance reports the same schema object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
    
        public long amaistatustypenum
        {            get
            {
                return _amaistatustypenum;
            }
            set
            {
                // Writes through setFieldIfDifferent with the column name as a literal that
                // matches ColumnNames.AMAISTATUSTYPENUM; SetMaxnumKey also assigns through this
                // setter.
                this.setFieldIfDifferent<long>(ref _amaistatustypenum, value, "amaistatustypenum");
            }
        }
        public string amaistatustypename
        {            get
            {
                return _amaistatustypename;
            }
            set
            {
                // Strings go through the same generic call with T as string; this setter does not
                // check the value against the 100-character size declared for the column in
                // initTableDef.
                this.setFieldIfDifferent<string>(ref _amaistatustypename, value, "amaistatustypename");
            }
        }
        public long amaistlgiconitemnum
        {            get
            {
                return _amaistlgiconitemnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _amaistlgiconitemnum, value, "amaistlgiconitemnum");
            }
        }
        public long amaistsmiconitemnum
        {            get
            {
                return _amaistsmiconitemnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _amaistsmiconitemnum, value, "amaistsmiconitemnum");
            }
        }
        public long flags
        {            get
            {
                return _flags;
            }
            set
            {
                // Stored as a whole 64-bit number; this class gives no meaning to single bits.
                this.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        public long amstatustype
        {            get
            {
                return _amstatustype;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _amstatustype, value, "amstatustype");
            }
        }
        #endregion
        #endregion
        #region Static Properties
        
        /// <summary>
        /// Filled lazily by TableName; it has no initializer, so it stays null until the first
        /// read.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Caches the type name, which matches the table name in TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Two threads reading at once may both find null and both store
                // typeof(amaistatustype).Name, which gives the same string either way.
                if (_tableName == null)
                {
                    _tableName = typeof(amaistatustype).Name;
                }

                return _tableName;
            }
        }
        
        #endregion // Static Properties
        #region Static and Instance Methods
        #region Generated Methods
        
        /// <summary>
        /// Registers the mapping as a delegate on the builder; the lambda captures this instance,
        /// so each ref points at this object's own field.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Field order here mirrors the column array; every field must be mapped or it is not
            // persisted.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _amaistatustypenum, amaistatustype.Columns.AMAISTATUSTYPENUM);
                // Each long field is paired with an IntegerColumn and the string field with the
                // CharColumn, in line with the DataType given for each column in initTableDef.
                objectMapper.MapColumn(ref _amaistatustypename, amaistatustype.Columns.AMAISTATUSTYPENAME);
                objectMapper.MapColumn(ref _amaistlgiconitemnum, amaistatustype.Columns.AMAISTLGICONITEMNUM);
                objectMapper.MapColumn(ref _amaistsmiconitemnum, amaistatustype.Columns.AMAISTSMICONITEMNUM);
                objectMapper.MapColumn(ref _flags, amaistatustype.Columns.FLAGS);
                objectMapper.MapColumn(ref _amstatustype, amaistatustype.Columns.AMSTATUSTYPE);
            });
        }
        
        // Provides strongly-typed access to amaistatustype's columns.
	    public static class Columns
	    {
		    /// <summary>
		    /// Each column object is created from its name and _tableDef; reading _tableDef here
		    /// makes amaistatustype's static initializer run first, so the definition exists before
		    /// these objects are built.
		    /// </summary>
		    public static readonly IntegerColumn AMAISTATUSTYPENUM = DatabaseColumn.Create<IntegerColumn>("amaistatustypenum", _tableDef);
		    public static readonly CharColumn AMAISTATUSTYPENAME = DatabaseColumn.Create<CharColumn>("amaistatustypename", _tableDef);
		    public static readonly IntegerColumn AMAISTLGICONITEMNUM = DatabaseColumn.Create<IntegerColumn>("amaistlgiconitemnum", _tableDef);
		    public static readonly IntegerColumn AMAISTSMICONITEMNUM = DatabaseColumn.Create<IntegerColumn>("amaistsmiconitemnum", _tableDef);
		    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		    public static readonly IntegerColumn AMSTATUSTYPE = DatabaseColumn.Create<IntegerColumn>("amstatustype", _tableDef);
            /// <summary>
            /// All lists the six columns in the same order as the column array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMAISTATUSTYPENUM, AMAISTATUSTYPENAME, AMAISTLGICONITEMNUM, AMAISTSMICONITEMNUM, FLAGS, AMSTATUSTYPE });
	    }
	    
	    /// <summary>
	    /// Compile-time constants, so they can appear in attributes and switch labels, unlike the
	    /// readonly objects in Columns.
	    /// </summary>
	    public static class ColumnNames
	    {
		    public const String AMAISTATUSTYPENUM = "amaistatustypenum";
		    public const String AMAISTATUSTYPENAME = "amaistatustypename";
		    public const String AMAISTLGICONITEMNUM = "amaistlgiconitemnum";
		    public const String AMAISTSMICONITEMNUM = "amaistsmiconitemnum";
		    public const String FLAGS = "flags";
		    public const String AMSTATUSTYPE = "amstatustype";
	    }
	    /// <summary>
	    /// Built once per process by initTableDef during static initialization, before any Columns
	    /// entry can read it.
	    /// </summary>
	    [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

	    
        /// <summary>
        /// Draws an AMAIStatusTypeNum legacy key only when the number is still 0, so a status type
        /// with an assigned number keeps it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a new row still at 0 receives the next AMAIStatusTypeNum key, while a row
            // already set to 25 stays at 25, so calling this twice does not change the key.
            if(amaistatustypenum == 0)
            {
                long key = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMAIStatusTypeNum);
                // Assigned through the property, so this change goes through setFieldIfDifferent
                // like any other edit.
                amaistatustypenum = (long) key;
            }
        }
    
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false here, as every table in these files does.
            get { return false; }
        }

        /// <summary>
        /// Builds the schema from string literals rather than from Columns, because Columns reads
        /// _tableDef and would not be ready while this method runs.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Only amaistatustypenum is primary and carries a nonzero MaxNumKey; every other
            // column has MaxNumKey 0.
            ColumnDefinition[] columns = new ColumnDefinition[] {    new ColumnDefinition("amaistatustypenum",DataType.Integer)
                {
                        // Property names the private backing field as a string the compiler does
                        // not check, so renaming the field leaves this stale.
                        Property = "_amaistatustypenum"
            , IsPrimary = true
            , IsIdentity = false
            , MaxNumKey = 716                }
			 ,
    new ColumnDefinition("amaistatustypename",DataType.Char, 100L)
                {
                        Property = "_amaistatustypename"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("amaistlgiconitemnum",DataType.Integer)
                {
                        Property = "_amaistlgiconitemnum"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("amaistsmiconitemnum",DataType.Integer)
                {
                        Property = "_amaistsmiconitemnum"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("flags",DataType.Integer)
                {
                        Property = "_flags"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("amstatustype",DataType.Integer)
                {
                        Property = "_amstatustype"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			  };

            // The unique index is on the primary key only; the name is not unique, so two status
            // types may share a name.
            IndexDefinition[] indexes = new IndexDefinition[] {    new IndexDefinition("amaistatustype1", new ColumnDefinition[]{ columns[0]}, DbSpace.Small)
            { IsUnique = true }            };

            // This table, like its index, is placed in the Small space rather than Data.
            return new TableDefinition("amaistatustype", columns, indexes, DbSpace.Small, typeof(amaistatustype), "dranerel");
        }
        #endregion // Generated Methods

        #region Custom Methods

        /// <summary>
        /// Leaves every field at its initializer: the numbers at 0, which SetMaxnumKey treats as
        /// unassigned, and the name at the shared default string.
        /// </summary>
        public amaistatustype()
        {
        }
        #endregion // Custom Methods
        #endregion // Static and Instance Methods
    }
}
