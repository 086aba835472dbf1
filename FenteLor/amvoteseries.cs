/*
 * Maps rows of the amvoteseries table onto a serializable DataObject with five Int64 fields: a
 * primary key, a motion series number, a member number, a vote type number and flags. initTableDef
 * builds the one shared TableDefinition from the static initializer. The nested Columns class
 * derives its column objects from that definition, and InitializeColumns binds the backing fields
 * to those objects. Property setters report changes through setFieldIfDifferent with the column
 * name. SetMaxnumKey gives a new record its key from KeyGenerator while the key is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This class represents the table: "amvoteseries"
    /// </summary>
    [Serializable()]
    public sealed class amvoteseries : DataObject
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the class 'amvoteseries' . 
        /// </summary>
        public amvoteseries() { }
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
        /// Primary key; zero means no key has been assigned yet.
        /// </summary>
        private Int64 _amvoteseriesnum;
        /// <summary>
        /// Motion series number; this is the column that carries the table's second index.
        /// </summary>
        private Int64 _ammotionseriesnum;
        private Int64 _ammembernum;
        /// <summary>
        /// Holds a vote type number; nothing in this class checks it against any other table.
        /// </summary>
        private Int64 _amvotetypenum;
        private Int64 _flags;
        #endregion
            
        #region Instance Properties

        public Int64 amvoteseriesnum
        {
            get
            {
                return _amvoteseriesnum;
            }
            set
            {
                // The column name passed here must match the literal given for this column in
                // initTableDef, Columns and ColumnNames.
                setFieldIfDifferent(ref _amvoteseriesnum, value, "amvoteseriesnum");
            }
        }

        public Int64 ammotionseriesnum
        {
            get
            {
                return _ammotionseriesnum;
            }
            set
            {
                setFieldIfDifferent(ref _ammotionseriesnum, value, "ammotionseriesnum");
            }
        }

        public Int64 ammembernum
        {
            get
            {
                return _ammembernum;
            }
            set
            {
                setFieldIfDifferent(ref _ammembernum, value, "ammembernum");
            }
        }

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
        /// TableName property for the Table represented by the amvoteseries class
        /// </summary>
        public static string TableName
        {
            get
            {
                // Computed once from the class name, which equals the table name literal in
                // initTableDef; the two are separate strings and must be renamed together.
                if (_tableName == null) _tableName = typeof(amvoteseries).Name;
                return _tableName;
            }
        }

        #endregion

        #region Column Mapping

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each of the five backing fields, by reference, to its column object; a new
            // column needs a line here in the same position it takes in the definition array.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _amvoteseriesnum, amvoteseries.Columns.AMVOTESERIESNUM);
                objectMapper.MapColumn(ref _ammotionseriesnum, amvoteseries.Columns.AMMOTIONSERIESNUM);
                objectMapper.MapColumn(ref _ammembernum, amvoteseries.Columns.AMMEMBERNUM);
                objectMapper.MapColumn(ref _amvotetypenum, amvoteseries.Columns.AMVOTETYPENUM);
                objectMapper.MapColumn(ref _flags, amvoteseries.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Set the max num key for the record.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Replaces only a zero key, so a record that already holds a key keeps it, and repeat
            // calls after a non-zero key is assigned have no effect.
            if (amvoteseriesnum == 0)
            {
                // Uses the AgendaMinutesVoteSeriesNum key kind and assigns through the property,
                // so setFieldIfDifferent sees the change.
                amvoteseriesnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AgendaMinutesVoteSeriesNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion

        #region Column Definitions

/// <summary>
/// Invoked once by the _tableDef static initializer; its result is shared by all instances and by
/// Columns.
/// </summary>
internal static TableDefinition initTableDef()
        {
            // The key column is primary and not an identity column, and it is the only one given a
            // non-zero MaxNumKey; SetMaxnumKey supplies its values.
            ColumnDefinition amvoteseriesnumColumn = new ColumnDefinition("amvoteseriesnum", DataType.Integer);
            // This string names the backing field, so renaming _amvoteseriesnum requires editing
            // it as well.
            amvoteseriesnumColumn.Property = "_amvoteseriesnum";
            amvoteseriesnumColumn.IsPrimary = true;
            amvoteseriesnumColumn.IsIdentity = false;
            amvoteseriesnumColumn.MaxNumKey = 1274;
            ColumnDefinition ammotionseriesnumColumn = new ColumnDefinition("ammotionseriesnum", DataType.Integer);
            ammotionseriesnumColumn.Property = "_ammotionseriesnum";
            ammotionseriesnumColumn.IsPrimary = false;
            ammotionseriesnumColumn.IsIdentity = false;
            ammotionseriesnumColumn.MaxNumKey = 0;
            ColumnDefinition ammembernumColumn = new ColumnDefinition("ammembernum", DataType.Integer);
            ammembernumColumn.Property = "_ammembernum";
            ammembernumColumn.IsPrimary = false;
            ammembernumColumn.IsIdentity = false;
            ammembernumColumn.MaxNumKey = 0;
            ColumnDefinition amvotetypenumColumn = new ColumnDefinition("amvotetypenum", DataType.Integer);
            amvotetypenumColumn.Property = "_amvotetypenum";
            amvotetypenumColumn.IsPrimary = false;
            amvotetypenumColumn.IsIdentity = false;
            amvotetypenumColumn.MaxNumKey = 0;
            ColumnDefinition flagsColumn = new ColumnDefinition("flags", DataType.Integer);
            flagsColumn.Property = "_flags";
            flagsColumn.IsPrimary = false;
            flagsColumn.IsIdentity = false;
            flagsColumn.MaxNumKey = 0;
            IndexDefinition idxamvoteseries0;
            IndexDefinition idxamvoteseries1;

            
            // Unique index amvoteseries1 over the key column alone.
            idxamvoteseries0 = new IndexDefinition("amvoteseries1",new ColumnDefinition[] { amvoteseriesnumColumn });
            idxamvoteseries0.IsUnique = true;
            // Index amvoteseries2 over ammotionseriesnum is not marked unique, so it allows many
            // rows per motion series.
            idxamvoteseries1 = new IndexDefinition("amvoteseries2",new ColumnDefinition[] { ammotionseriesnumColumn });
            // The five columns are listed in the order used by the map action and Columns.All; the
            // table is placed in DbSpace.Data.
            return new TableDefinition("amvoteseries", new ColumnDefinition[] { amvoteseriesnumColumn, ammotionseriesnumColumn, ammembernumColumn, amvotetypenumColumn, flagsColumn }, new IndexDefinition[] {  idxamvoteseries0, idxamvoteseries1}, DbSpace.Data, typeof(amvoteseries), "dranerel");
        }
    
        /// <summary>
        /// Touching any member of this class first runs the outer class's static initialization, so
        /// _tableDef already exists when these column objects are created from it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn AMVOTESERIESNUM = DatabaseColumn.Create<IntegerColumn>("amvoteseriesnum", _tableDef);
            public static readonly IntegerColumn AMMOTIONSERIESNUM = DatabaseColumn.Create<IntegerColumn>("ammotionseriesnum", _tableDef);
            public static readonly IntegerColumn AMMEMBERNUM = DatabaseColumn.Create<IntegerColumn>("ammembernum", _tableDef);
            public static readonly IntegerColumn AMVOTETYPENUM = DatabaseColumn.Create<IntegerColumn>("amvotetypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(AMVOTESERIESNUM, AMMOTIONSERIESNUM, AMMEMBERNUM, AMVOTETYPENUM, FLAGS);
        }

        /// <summary>
        /// Constant copies of the column names for string use; they must match the literals in
        /// initTableDef and Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const String AMVOTESERIESNUM = "amvoteseriesnum";
            public const String AMMOTIONSERIESNUM = "ammotionseriesnum";
            public const String AMMEMBERNUM = "ammembernum";
            public const String AMVOTETYPENUM = "amvotetypenum";
            public const String FLAGS = "flags";
        }
        #endregion


    }
}
