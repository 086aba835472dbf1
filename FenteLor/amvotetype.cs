/*
 * Maps rows of the amvotetype table onto a serializable DataObject with a primary key, a name
 * string, a choice value, a sequence number and flags. initTableDef builds one shared
 * TableDefinition, placing both the table and its single index in DbSpace.Admin. The Columns class
 * creates its column objects from that definition, and InitializeColumns binds each backing field
 * to one of them. Setters send every change through setFieldIfDifferent with the column name.
 * SetMaxnumKey assigns a generated key only while the key is zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This class represents the table: "amvotetype"
    /// </summary>
    [Serializable()]
    public sealed class amvotetype : DataObject
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the class 'amvotetype' . 
        /// </summary>
        public amvotetype() { }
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
        /// Primary key; zero marks an unassigned key.
        /// </summary>
        private Int64 _amvotetypenum;
        /// <summary>
        /// Starts at the shared default string constant rather than null, so a new record holds
        /// that value until a load or the setter replaces it.
        /// </summary>
        private String _amvotetypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private Int64 _amvotechoice;
        /// <summary>
        /// Sequence number; this class neither checks nor orders by it.
        /// </summary>
        private Int64 _seqnum;
        private Int64 _flags;
        #endregion
            
        #region Instance Properties

        public Int64 amvotetypenum
        {
            get
            {
                return _amvotetypenum;
            }
            set
            {
                setFieldIfDifferent(ref _amvotetypenum, value, "amvotetypenum");
            }
        }

        public String amvotetypename
        {
            get
            {
                return _amvotetypename;
            }
            set
            {
                // The name string must equal the column literal used in initTableDef, Columns and
                // ColumnNames.
                setFieldIfDifferent(ref _amvotetypename, value, "amvotetypename");
            }
        }

        public Int64 amvotechoice
        {
            get
            {
                return _amvotechoice;
            }
            set
            {
                setFieldIfDifferent(ref _amvotechoice, value, "amvotechoice");
            }
        }

        public Int64 seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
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
        /// TableName property for the Table represented by the amvotetype class
        /// </summary>
        public static string TableName
        {
            get
            {
                // Built lazily from the class name, which matches the table name literal in
                // initTableDef; the two must be renamed together.
                if (_tableName == null) _tableName = typeof(amvotetype).Name;
                return _tableName;
            }
        }

        #endregion

        #region Column Mapping

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Pairs each backing field by reference with its column object, including the string
            // field with its CharColumn; the order follows the definition array.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _amvotetypenum, amvotetype.Columns.AMVOTETYPENUM);
                objectMapper.MapColumn(ref _amvotetypename, amvotetype.Columns.AMVOTETYPENAME);
                objectMapper.MapColumn(ref _amvotechoice, amvotetype.Columns.AMVOTECHOICE);
                objectMapper.MapColumn(ref _seqnum, amvotetype.Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, amvotetype.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Set the max num key for the record.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key is drawn only while the key is zero, so a record with an existing key keeps
            // it.
            if (amvotetypenum == 0)
            {
                // Uses the AMVoteTypeNum key kind and assigns through the property so that
                // setFieldIfDifferent records the change.
                amvotetypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMVoteTypeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion

        #region Column Definitions

/// <summary>
/// Run once by the _tableDef static initializer; every instance and the Columns class share its
/// result.
/// </summary>
internal static TableDefinition initTableDef()
        {
            // The key column is primary and not an identity column, and it is the only one with a
            // non-zero MaxNumKey; SetMaxnumKey fills it.
            ColumnDefinition amvotetypenumColumn = new ColumnDefinition("amvotetypenum", DataType.Integer);
            amvotetypenumColumn.Property = "_amvotetypenum";
            amvotetypenumColumn.IsPrimary = true;
            amvotetypenumColumn.IsIdentity = false;
            amvotetypenumColumn.MaxNumKey = 831;
            // Declared as a Char column of length 50; this class does not check the length of the
            // string it holds.
            ColumnDefinition amvotetypenameColumn = new ColumnDefinition("amvotetypename", DataType.Char, 50);
            amvotetypenameColumn.Property = "_amvotetypename";
            amvotetypenameColumn.IsPrimary = false;
            amvotetypenameColumn.IsIdentity = false;
            amvotetypenameColumn.MaxNumKey = 0;
            ColumnDefinition amvotechoiceColumn = new ColumnDefinition("amvotechoice", DataType.Integer);
            amvotechoiceColumn.Property = "_amvotechoice";
            amvotechoiceColumn.IsPrimary = false;
            amvotechoiceColumn.IsIdentity = false;
            amvotechoiceColumn.MaxNumKey = 0;
            ColumnDefinition seqnumColumn = new ColumnDefinition("seqnum", DataType.Integer);
            seqnumColumn.Property = "_seqnum";
            seqnumColumn.IsPrimary = false;
            seqnumColumn.IsIdentity = false;
            seqnumColumn.MaxNumKey = 0;
            ColumnDefinition flagsColumn = new ColumnDefinition("flags", DataType.Integer);
            flagsColumn.Property = "_flags";
            flagsColumn.IsPrimary = false;
            flagsColumn.IsIdentity = false;
            flagsColumn.MaxNumKey = 0;
            IndexDefinition idxamvotetype0;

            
            // Unique index over the key column, given DbSpace.Admin explicitly to match the table;
            // this table defines no index on any other column.
            idxamvotetype0 = new IndexDefinition("amvotetype1",new ColumnDefinition[] { amvotetypenumColumn }, DbSpace.Admin);
            idxamvotetype0.IsUnique = true;
            // The column order must match the map action and Columns.All; the table is placed in
            // DbSpace.Admin.
            return new TableDefinition("amvotetype", new ColumnDefinition[] { amvotetypenumColumn, amvotetypenameColumn, amvotechoiceColumn, seqnumColumn, flagsColumn }, new IndexDefinition[] {  idxamvotetype0}, DbSpace.Admin, typeof(amvotetype), "dranerel");
        }
    
        /// <summary>
        /// Any access to this class first runs the outer type's static initialization, so _tableDef
        /// is built before these columns are created from it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn AMVOTETYPENUM = DatabaseColumn.Create<IntegerColumn>("amvotetypenum", _tableDef);
            public static readonly CharColumn AMVOTETYPENAME = DatabaseColumn.Create<CharColumn>("amvotetypename", _tableDef);
            public static readonly IntegerColumn AMVOTECHOICE = DatabaseColumn.Create<IntegerColumn>("amvotechoice", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(AMVOTETYPENUM, AMVOTETYPENAME, AMVOTECHOICE, SEQNUM, FLAGS);
        }

        /// <summary>
        /// String constants equal to the column literals in initTableDef and Columns; they must be
        /// kept in step with both.
        /// </summary>
        public static class ColumnNames
        {
            public const String AMVOTETYPENUM = "amvotetypenum";
            public const String AMVOTETYPENAME = "amvotetypename";
            public const String AMVOTECHOICE = "amvotechoice";
            public const String SEQNUM = "seqnum";
            public const String FLAGS = "flags";
        }
        #endregion


    }
}
