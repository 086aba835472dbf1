/*
 * Maps rows of the amvotemtgstate table onto a serializable DataObject whose six fields are all
 * Int64: a primary key, a meeting number, a state value, an owner number, a speaker number and
 * flags. The static initializer builds one TableDefinition through initTableDef.
 * GetTableDefinition returns that instance, and the Columns class creates its column objects from
 * it. InitializeColumns ties each backing field to its column object, and the property setters
 * pass every change to setFieldIfDifferent with the column name. A new record gets its primary key
 * in SetMaxnumKey, which asks KeyGenerator for one only while the key is zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This class represents the table: "amvotemtgstate"
    /// </summary>
    [Serializable()]
    public sealed class amvotemtgstate : DataObject
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the class 'amvotemtgstate' . 
        /// </summary>
        public amvotemtgstate() { }
            #endregion
                #region Static Table Definition

        /// <summary>
        /// Provides access to the TableDefinition for this object to all clients
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Provides access to the table definition to all clients
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Instance Fields

        /// <summary>
        /// Primary key; it stays zero until SetMaxnumKey or a caller assigns it.
        /// </summary>
        private Int64 _amvotemtgstatenum;
        /// <summary>
        /// Meeting number; this is the column behind the second, non-unique index.
        /// </summary>
        private Int64 _ammeetingnum;
        /// <summary>
        /// Accepts any Int64; nothing in this class limits which state values are stored.
        /// </summary>
        private Int64 _meetingstate;
        private Int64 _ownernum;
        private Int64 _amaispeakernum;
        private Int64 _flags;
        #endregion
            
        #region Instance Properties

        public Int64 amvotemtgstatenum
        {
            get
            {
                return _amvotemtgstatenum;
            }
            set
            {
                // The name string passed here must be the same literal used for this column in
                // initTableDef, Columns and ColumnNames.
                setFieldIfDifferent(ref _amvotemtgstatenum, value, "amvotemtgstatenum");
            }
        }

        public Int64 ammeetingnum
        {
            get
            {
                return _ammeetingnum;
            }
            set
            {
                setFieldIfDifferent(ref _ammeetingnum, value, "ammeetingnum");
            }
        }

        public Int64 meetingstate
        {
            get
            {
                return _meetingstate;
            }
            set
            {
                setFieldIfDifferent(ref _meetingstate, value, "meetingstate");
            }
        }

        public Int64 ownernum
        {
            get
            {
                return _ownernum;
            }
            set
            {
                setFieldIfDifferent(ref _ownernum, value, "ownernum");
            }
        }

        public Int64 amaispeakernum
        {
            get
            {
                return _amaispeakernum;
            }
            set
            {
                setFieldIfDifferent(ref _amaispeakernum, value, "amaispeakernum");
            }
        }

        public Int64 flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        #endregion

        #region Table Properties

        private static string _tableName;
        /// <summary>
        /// TableName property for the Table represented by the amvotemtgstate class
        /// </summary>
        public static string TableName
        {
            get
            {
                // Set lazily to the class name, which matches the table name passed to
                // TableDefinition; the two are not linked, so a class rename would split them.
                if (_tableName == null) _tableName = typeof(amvotemtgstate).Name;
                return _tableName;
            }
        }

        #endregion

        #region Column Mapping

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call binds a field by reference to the column object of the same
            // name; the six calls follow the column order of the definition and of Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _amvotemtgstatenum, amvotemtgstate.Columns.AMVOTEMTGSTATENUM);
                objectMapper.MapColumn(ref _ammeetingnum, amvotemtgstate.Columns.AMMEETINGNUM);
                objectMapper.MapColumn(ref _meetingstate, amvotemtgstate.Columns.MEETINGSTATE);
                objectMapper.MapColumn(ref _ownernum, amvotemtgstate.Columns.OWNERNUM);
                objectMapper.MapColumn(ref _amaispeakernum, amvotemtgstate.Columns.AMAISPEAKERNUM);
                objectMapper.MapColumn(ref _flags, amvotemtgstate.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Set the max num key for the record.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A zero key means unassigned, so only then is a key drawn; a record already holding a
            // key, loaded or set by hand, keeps it.
            if (amvotemtgstatenum == 0)
            {
                // Draws the key for the AMVoteMeetingStateNum kind and sets it through the
                // property, so the change passes through setFieldIfDifferent.
                amvotemtgstatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMVoteMeetingStateNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion

        #region Column Definitions

/// <summary>
/// Called once, by the _tableDef static initializer; the returned definition is shared by every
/// instance and by the Columns class.
/// </summary>
internal static TableDefinition initTableDef()
        {
            // Only the key column is primary and has a non-zero MaxNumKey; it is not an identity
            // column, so its value is assigned in code by SetMaxnumKey.
            ColumnDefinition amvotemtgstatenumColumn = new ColumnDefinition("amvotemtgstatenum", DataType.Integer);
            // The backing field is named as a string, so this literal must be edited by hand if
            // _amvotemtgstatenum is renamed.
            amvotemtgstatenumColumn.Property = "_amvotemtgstatenum";
            amvotemtgstatenumColumn.IsPrimary = true;
            amvotemtgstatenumColumn.IsIdentity = false;
            amvotemtgstatenumColumn.MaxNumKey = 1161;
            ColumnDefinition ammeetingnumColumn = new ColumnDefinition("ammeetingnum", DataType.Integer);
            ammeetingnumColumn.Property = "_ammeetingnum";
            ammeetingnumColumn.IsPrimary = false;
            ammeetingnumColumn.IsIdentity = false;
            ammeetingnumColumn.MaxNumKey = 0;
            ColumnDefinition meetingstateColumn = new ColumnDefinition("meetingstate", DataType.Integer);
            meetingstateColumn.Property = "_meetingstate";
            meetingstateColumn.IsPrimary = false;
            meetingstateColumn.IsIdentity = false;
            meetingstateColumn.MaxNumKey = 0;
            ColumnDefinition ownernumColumn = new ColumnDefinition("ownernum", DataType.Integer);
            ownernumColumn.Property = "_ownernum";
            ownernumColumn.IsPrimary = false;
            ownernumColumn.IsIdentity = false;
            ownernumColumn.MaxNumKey = 0;
            ColumnDefinition amaispeakernumColumn = new ColumnDefinition("amaispeakernum", DataType.Integer);
            amaispeakernumColumn.Property = "_amaispeakernum";
            amaispeakernumColumn.IsPrimary = false;
            amaispeakernumColumn.IsIdentity = false;
            amaispeakernumColumn.MaxNumKey = 0;
            ColumnDefinition flagsColumn = new ColumnDefinition("flags", DataType.Integer);
            flagsColumn.Property = "_flags";
            flagsColumn.IsPrimary = false;
            flagsColumn.IsIdentity = false;
            flagsColumn.MaxNumKey = 0;
            IndexDefinition idxamvotemtgstate0;
            IndexDefinition idxamvotemtgstate1;

            
            // Unique index amvotemtgstate1 over the key column alone.
            idxamvotemtgstate0 = new IndexDefinition("amvotemtgstate1",new ColumnDefinition[] { amvotemtgstatenumColumn });
            idxamvotemtgstate0.IsUnique = true;
            // Index amvotemtgstate2 over ammeetingnum is not marked unique, so it allows several
            // rows to share one meeting number.
            idxamvotemtgstate1 = new IndexDefinition("amvotemtgstate2",new ColumnDefinition[] { ammeetingnumColumn });
            // The column array order must match the map action and Columns.All; the table goes in
            // DbSpace.Data.
            return new TableDefinition("amvotemtgstate", new ColumnDefinition[] { amvotemtgstatenumColumn, ammeetingnumColumn, meetingstateColumn, ownernumColumn, amaispeakernumColumn, flagsColumn }, new IndexDefinition[] {  idxamvotemtgstate0, idxamvotemtgstate1}, DbSpace.Data, typeof(amvotemtgstate), "dranerel");
        }
    
        /// <summary>
        /// Reading any member of this class triggers the outer type's static initialization first,
        /// so _tableDef is built before these column objects are created from it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn AMVOTEMTGSTATENUM = DatabaseColumn.Create<IntegerColumn>("amvotemtgstatenum", _tableDef);
            public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("ammeetingnum", _tableDef);
            public static readonly IntegerColumn MEETINGSTATE = DatabaseColumn.Create<IntegerColumn>("meetingstate", _tableDef);
            public static readonly IntegerColumn OWNERNUM = DatabaseColumn.Create<IntegerColumn>("ownernum", _tableDef);
            public static readonly IntegerColumn AMAISPEAKERNUM = DatabaseColumn.Create<IntegerColumn>("amaispeakernum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(AMVOTEMTGSTATENUM, AMMEETINGNUM, MEETINGSTATE, OWNERNUM, AMAISPEAKERNUM, FLAGS);
        }

        /// <summary>
        /// Plain string constants for the column names; they must stay equal to the literals used
        /// in initTableDef and Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const String AMVOTEMTGSTATENUM = "amvotemtgstatenum";
            public const String AMMEETINGNUM = "ammeetingnum";
            public const String MEETINGSTATE = "meetingstate";
            public const String OWNERNUM = "ownernum";
            public const String AMAISPEAKERNUM = "amaispeakernum";
            public const String FLAGS = "flags";
        }
        #endregion


    }
}
