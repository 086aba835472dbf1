/*
 * Maps one row of the amaispeaker table onto a serializable DataObject with thirteen integer,
 * date-time and string columns. Every property setter passes its write through setFieldIfDifferent
 * along with the column name. InitializeColumns binds each backing field by reference to its entry
 * in Columns. initTableDef builds one shared schema, made of the columns, two indexes and the data
 * space, which both GetTableDefinition and Columns read. SetMaxnumKey fills the primary key from
 * KeyGenerator, but only while that key is still zero.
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
    /// Represents a row in the amaispeaker table.
    /// </summary>
    [Serializable]
    public sealed class amaispeaker : DataObject
    {
        #region Member Variables

        /// <summary>
        /// Holds the primary key. Zero means no key has been assigned yet, which is exactly the
        /// condition SetMaxnumKey tests before generating one.
        /// </summary>
        private long _amaispeakernum;
        private long _agendaitemnum;
        private long _amspeakernum;
        private long _ammemberrnum;
        private long _amremainingtime;
        private long _amelapsedtime;
        private long _amoriginaltime;
        /// <summary>
        /// The date-time and string fields start from the shared defaults in
        /// FenteLor.Common.Default rather than DateTime.MinValue or null, so an object whose dates
        /// or notes are never assigned still carries those defaults.
        /// </summary>
        private System.DateTime _amstarttime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _datecreated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _seqnum;
        private string _amspeakernotes = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _amspeakerposition;
        private long _flags;

        #endregion

        #region Public Properties
        #region Generated Properties

        /// <summary>
        /// Returns the single static schema built by initTableDef, so every instance shares one
        /// TableDefinition rather than building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
    
        public long amaispeakernum
        {            get
            {
                return _amaispeakernum;
            }
            set
            {
                // The write goes to the base-class helper with the column name instead of straight
                // to the field. Every setter below follows this pattern, and each name string
                // equals the matching ColumnNames entry.
                this.setFieldIfDifferent<long>(ref _amaispeakernum, value, "amaispeakernum");
            }
        }
        public long agendaitemnum
        {            get
            {
                return _agendaitemnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _agendaitemnum, value, "agendaitemnum");
            }
        }
        public long amspeakernum
        {            get
            {
                return _amspeakernum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _amspeakernum, value, "amspeakernum");
            }
        }
        public long ammemberrnum
        {            get
            {
                return _ammemberrnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _ammemberrnum, value, "ammemberrnum");
            }
        }
        public long amremainingtime
        {            get
            {
                return _amremainingtime;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _amremainingtime, value, "amremainingtime");
            }
        }
        public long amelapsedtime
        {            get
            {
                return _amelapsedtime;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _amelapsedtime, value, "amelapsedtime");
            }
        }
        public long amoriginaltime
        {            get
            {
                return _amoriginaltime;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _amoriginaltime, value, "amoriginaltime");
            }
        }
        /// <summary>
        /// The start time and creation date map to DateTime columns, and both hold the shared
        /// default until a caller sets them.
        /// </summary>
        public System.DateTime amstarttime
        {            get
            {
                return _amstarttime;
            }
            set
            {
                this.setFieldIfDifferent<System.DateTime>(ref _amstarttime, value, "amstarttime");
            }
        }
        public System.DateTime datecreated
        {            get
            {
                return _datecreated;
            }
            set
            {
                this.setFieldIfDifferent<System.DateTime>(ref _datecreated, value, "datecreated");
            }
        }
        public long seqnum
        {            get
            {
                return _seqnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
            }
        }
        public string amspeakernotes
        {            get
            {
                return _amspeakernotes;
            }
            set
            {
                // Notes map to a string column declared with length 64000 in initTableDef. This
                // setter adds no length check of its own.
                this.setFieldIfDifferent<string>(ref _amspeakernotes, value, "amspeakernotes");
            }
        }
        public long amspeakerposition
        {            get
            {
                return _amspeakerposition;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _amspeakerposition, value, "amspeakerposition");
            }
        }
        public long flags
        {            get
            {
                return _flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        #endregion
        #endregion
        #region Static Properties
        
        private static string _tableName;
        
        /// <summary>
        /// Computed on first read from the class name and then cached. It yields "amaispeaker", the
        /// same text that initTableDef passes as the table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(amaispeaker).Name;
                }

                return _tableName;
            }
        }
        
        #endregion // Static Properties
        #region Static and Instance Methods
        #region Generated Methods
        
        /// <summary>
        /// Binds each backing field by reference to its typed column, in the same order as the
        /// column definitions. A field added to the class needs a matching line here, in Columns
        /// and in initTableDef, or this action will not map it.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _amaispeakernum, amaispeaker.Columns.AMAISPEAKERNUM);
                objectMapper.MapColumn(ref _agendaitemnum, amaispeaker.Columns.AGENDAITEMNUM);
                objectMapper.MapColumn(ref _amspeakernum, amaispeaker.Columns.AMSPEAKERNUM);
                objectMapper.MapColumn(ref _ammemberrnum, amaispeaker.Columns.AMMEMBERRNUM);
                objectMapper.MapColumn(ref _amremainingtime, amaispeaker.Columns.AMREMAININGTIME);
                objectMapper.MapColumn(ref _amelapsedtime, amaispeaker.Columns.AMELAPSEDTIME);
                objectMapper.MapColumn(ref _amoriginaltime, amaispeaker.Columns.AMORIGINALTIME);
                objectMapper.MapColumn(ref _amstarttime, amaispeaker.Columns.AMSTARTTIME);
                objectMapper.MapColumn(ref _datecreated, amaispeaker.Columns.DATECREATED);
                objectMapper.MapColumn(ref _seqnum, amaispeaker.Columns.SEQNUM);
                objectMapper.MapColumn(ref _amspeakernotes, amaispeaker.Columns.AMSPEAKERNOTES);
                objectMapper.MapColumn(ref _amspeakerposition, amaispeaker.Columns.AMSPEAKERPOSITION);
                objectMapper.MapColumn(ref _flags, amaispeaker.Columns.FLAGS);
            });
        }
        
        // Provides strongly-typed access to amaispeaker's columns.
	    public static class Columns
	    {
		    /// <summary>
		    /// Reading any of these fields reads amaispeaker._tableDef. The language runs the outer
		    /// class's static field initializers before that access, so the columns are always
		    /// created against an already built schema.
		    /// </summary>
		    public static readonly IntegerColumn AMAISPEAKERNUM = DatabaseColumn.Create<IntegerColumn>("amaispeakernum", _tableDef);
		    public static readonly IntegerColumn AGENDAITEMNUM = DatabaseColumn.Create<IntegerColumn>("agendaitemnum", _tableDef);
		    public static readonly IntegerColumn AMSPEAKERNUM = DatabaseColumn.Create<IntegerColumn>("amspeakernum", _tableDef);
		    public static readonly IntegerColumn AMMEMBERRNUM = DatabaseColumn.Create<IntegerColumn>("ammemberrnum", _tableDef);
		    public static readonly IntegerColumn AMREMAININGTIME = DatabaseColumn.Create<IntegerColumn>("amremainingtime", _tableDef);
		    public static readonly IntegerColumn AMELAPSEDTIME = DatabaseColumn.Create<IntegerColumn>("amelapsedtime", _tableDef);
		    public static readonly IntegerColumn AMORIGINALTIME = DatabaseColumn.Create<IntegerColumn>("amoriginaltime", _tableDef);
		    public static readonly DateTimeColumn AMSTARTTIME = DatabaseColumn.Create<DateTimeColumn>("amstarttime", _tableDef);
		    public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
		    public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
		    public static readonly VarcharColumn AMSPEAKERNOTES = DatabaseColumn.Create<VarcharColumn>("amspeakernotes", _tableDef);
		    public static readonly IntegerColumn AMSPEAKERPOSITION = DatabaseColumn.Create<IntegerColumn>("amspeakerposition", _tableDef);
		    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Groups all thirteen columns in one AllColumns value, in the same order as the
            /// definitions.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMAISPEAKERNUM, AGENDAITEMNUM, AMSPEAKERNUM, AMMEMBERRNUM, AMREMAININGTIME, AMELAPSEDTIME, AMORIGINALTIME, AMSTARTTIME, DATECREATED, SEQNUM, AMSPEAKERNOTES, AMSPEAKERPOSITION, FLAGS });
	    }
	    
	    /// <summary>
	    /// Plain string constants for the same column names, usable wherever a constant expression
	    /// is required, such as attribute arguments or switch labels.
	    /// </summary>
	    public static class ColumnNames
	    {
		    public const String AMAISPEAKERNUM = "amaispeakernum";
		    public const String AGENDAITEMNUM = "agendaitemnum";
		    public const String AMSPEAKERNUM = "amspeakernum";
		    public const String AMMEMBERRNUM = "ammemberrnum";
		    public const String AMREMAININGTIME = "amremainingtime";
		    public const String AMELAPSEDTIME = "amelapsedtime";
		    public const String AMORIGINALTIME = "amoriginaltime";
		    public const String AMSTARTTIME = "amstarttime";
		    public const String DATECREATED = "datecreated";
		    public const String SEQNUM = "seqnum";
		    public const String AMSPEAKERNOTES = "amspeakernotes";
		    public const String AMSPEAKERPOSITION = "amspeakerposition";
		    public const String FLAGS = "flags";
	    }
	    /// <summary>
	    /// Built once during the class's static initialization. GetTableDefinition and the Columns
	    /// class both hand out this same instance.
	    /// </summary>
	    [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

	    
        /// <summary>
        /// Assigns a key only while amaispeakernum is 0. A new object gets a value from
        /// KeyGenerator for the given data source under LegacyKeys.AMAISpeakerNum. An object
        /// already holding, say, 15 keeps 15, so repeated calls never re-key a row.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if(amaispeakernum == 0)
            {
                long key = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMAISpeakerNum);
                // Assigning through the property rather than the field sends the generated key
                // through setFieldIfDifferent, like any other column change.
                amaispeakernum = (long) key;
            }
        }
    
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // Defines the columns in the same order as the fields and the mapping, and each
            // Property string equals its backing field name. Only amaispeakernum is primary and
            // carries a nonzero MaxNumKey. Its IsIdentity is false, which fits the key being
            // supplied by SetMaxnumKey.
            ColumnDefinition[] columns = new ColumnDefinition[] {    new ColumnDefinition("amaispeakernum",DataType.Integer)
                {
                        Property = "_amaispeakernum"
            , IsPrimary = true
            , IsIdentity = false
            , MaxNumKey = 838                }
			 ,
    new ColumnDefinition("agendaitemnum",DataType.Integer)
                {
                        Property = "_agendaitemnum"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("amspeakernum",DataType.Integer)
                {
                        Property = "_amspeakernum"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("ammemberrnum",DataType.Integer)
                {
                        Property = "_ammemberrnum"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("amremainingtime",DataType.Integer)
                {
                        Property = "_amremainingtime"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("amelapsedtime",DataType.Integer)
                {
                        Property = "_amelapsedtime"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("amoriginaltime",DataType.Integer)
                {
                        Property = "_amoriginaltime"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("amstarttime",DataType.DateTime)
                {
                        Property = "_amstarttime"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("datecreated",DataType.DateTime)
                {
                        Property = "_datecreated"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("seqnum",DataType.Integer)
                {
                        Property = "_seqnum"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("amspeakernotes",DataType.String, 64000L)
                {
                        Property = "_amspeakernotes"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("amspeakerposition",DataType.Integer)
                {
                        Property = "_amspeakerposition"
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
			  };

            // Indexes refer to columns by array position. columns[0] is amaispeakernum, covered by
            // the unique index amaispeaker1, and columns[1] is agendaitemnum, covered by
            // amaispeaker2, which is not flagged unique. Reordering the column array silently
            // moves these indexes onto other columns.
            IndexDefinition[] indexes = new IndexDefinition[] {    new IndexDefinition("amaispeaker1", new ColumnDefinition[]{ columns[0]}, DbSpace.Data)
            { IsUnique = true }, new IndexDefinition("amaispeaker2", new ColumnDefinition[]{ columns[1]}, DbSpace.Data)
            };

            // Combines the table name, the column and index arrays, the data space and the mapped
            // type into the shared definition. The final "dranerel" argument is passed as it
            // stands.
            return new TableDefinition("amaispeaker", columns, indexes, DbSpace.Data, typeof(amaispeaker), "dranerel");
        }
        #endregion // Generated Methods

        #region Custom Methods

        /// <summary>
        /// Leaves every field at its declared initial value: the numbers at 0, and the dates and
        /// notes at the shared defaults.
        /// </summary>
        public amaispeaker()
        {
        }
        #endregion // Custom Methods
        #endregion // Static and Instance Methods
    }
}
