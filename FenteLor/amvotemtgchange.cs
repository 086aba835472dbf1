/*
 * Maps rows of the amvotemtgchange table onto a serializable DataObject with six fields: a primary
 * key, a meeting number, a last-modified time, an object number, an object type and flags.
 * initTableDef builds the TableDefinition once, when the type is first used, and
 * GetTableDefinition and the nested Columns class both read that one instance. InitializeColumns
 * binds each private field by reference to its column object, and each property setter routes
 * changes through setFieldIfDifferent under the column's name. SetMaxnumKey draws a primary key
 * from KeyGenerator only while the key is still zero, so a new record gets its key there.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This class represents the table: "amvotemtgchange"
    /// </summary>
    [Serializable()]
    public sealed class amvotemtgchange : DataObject
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the class 'amvotemtgchange' . 
        /// </summary>
        public amvotemtgchange() { }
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
        /// Primary key; zero marks a record that has no key yet, which is the case SetMaxnumKey
        /// looks for.
        /// </summary>
        private Int64 _amvotemtgchngnum;
        private Int64 _ammeetingnum;
        /// <summary>
        /// Starts at the shared default date-time constant rather than default(DateTime), so a new
        /// record carries that value until a load or the setter replaces it.
        /// </summary>
        private DateTime _lastmodified = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private Int64 _objectnum;
        private Int64 _objecttype;
        private Int64 _flags;
        #endregion
            
        #region Instance Properties

        public Int64 amvotemtgchngnum
        {
            get
            {
                return _amvotemtgchngnum;
            }
            set
            {
                // Passes the backing field by reference along with the column name; the string
                // must equal the column name given in initTableDef and ColumnNames, because each
                // of these places repeats the literal.
                setFieldIfDifferent(ref _amvotemtgchngnum, value, "amvotemtgchngnum");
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

        public DateTime lastmodified
        {
            get
            {
                return _lastmodified;
            }
            set
            {
                setFieldIfDifferent(ref _lastmodified, value, "lastmodified");
            }
        }

        public Int64 objectnum
        {
            get
            {
                return _objectnum;
            }
            set
            {
                setFieldIfDifferent(ref _objectnum, value, "objectnum");
            }
        }

        public Int64 objecttype
        {
            get
            {
                return _objecttype;
            }
            set
            {
                setFieldIfDifferent(ref _objecttype, value, "objecttype");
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
        /// TableName property for the Table represented by the amvotemtgchange class
        /// </summary>
        public static string TableName
        {
            get
            {
                // Filled on first read from the class name, which equals the table name passed to
                // TableDefinition; renaming the class would change this value but not that
                // literal.
                if (_tableName == null) _tableName = typeof(amvotemtgchange).Name;
                return _tableName;
            }
        }

        #endregion

        #region Column Mapping

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Pairs each backing field, passed by reference, with its column object from Columns;
            // a column added to initTableDef needs a field and a matching line here, kept in the
            // same order as the definition array.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _amvotemtgchngnum, amvotemtgchange.Columns.AMVOTEMTGCHNGNUM);
                objectMapper.MapColumn(ref _ammeetingnum, amvotemtgchange.Columns.AMMEETINGNUM);
                objectMapper.MapColumn(ref _lastmodified, amvotemtgchange.Columns.LASTMODIFIED);
                objectMapper.MapColumn(ref _objectnum, amvotemtgchange.Columns.OBJECTNUM);
                objectMapper.MapColumn(ref _objecttype, amvotemtgchange.Columns.OBJECTTYPE);
                objectMapper.MapColumn(ref _flags, amvotemtgchange.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Set the max num key for the record.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so a record that already has a key keeps it, and once a
            // non-zero key is assigned, later calls leave it unchanged.
            if (amvotemtgchngnum == 0)
            {
                // Assigns through the property rather than the field, so the new key goes through
                // setFieldIfDifferent like any other change.
                amvotemtgchngnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMVoteMeetingChangeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion

        #region Column Definitions

/// <summary>
/// Runs once, from the static initializer of _tableDef, and returns the definition that every
/// instance and the Columns class share.
/// </summary>
internal static TableDefinition initTableDef()
        {
            // The key column is primary, is not an identity column, and is the only column with a
            // non-zero MaxNumKey; its values are set in code by SetMaxnumKey.
            ColumnDefinition amvotemtgchngnumColumn = new ColumnDefinition("amvotemtgchngnum", DataType.Integer);
            // Property names the backing field as a string, so renaming _amvotemtgchngnum without
            // editing this literal would leave it naming a field that no longer exists.
            amvotemtgchngnumColumn.Property = "_amvotemtgchngnum";
            amvotemtgchngnumColumn.IsPrimary = true;
            amvotemtgchngnumColumn.IsIdentity = false;
            amvotemtgchngnumColumn.MaxNumKey = 1154;
            ColumnDefinition ammeetingnumColumn = new ColumnDefinition("ammeetingnum", DataType.Integer);
            ammeetingnumColumn.Property = "_ammeetingnum";
            ammeetingnumColumn.IsPrimary = false;
            ammeetingnumColumn.IsIdentity = false;
            ammeetingnumColumn.MaxNumKey = 0;
            ColumnDefinition lastmodifiedColumn = new ColumnDefinition("lastmodified", DataType.DateTime);
            lastmodifiedColumn.Property = "_lastmodified";
            lastmodifiedColumn.IsPrimary = false;
            lastmodifiedColumn.IsIdentity = false;
            lastmodifiedColumn.MaxNumKey = 0;
            ColumnDefinition objectnumColumn = new ColumnDefinition("objectnum", DataType.Integer);
            objectnumColumn.Property = "_objectnum";
            objectnumColumn.IsPrimary = false;
            objectnumColumn.IsIdentity = false;
            objectnumColumn.MaxNumKey = 0;
            ColumnDefinition objecttypeColumn = new ColumnDefinition("objecttype", DataType.Integer);
            objecttypeColumn.Property = "_objecttype";
            objecttypeColumn.IsPrimary = false;
            objecttypeColumn.IsIdentity = false;
            objecttypeColumn.MaxNumKey = 0;
            ColumnDefinition flagsColumn = new ColumnDefinition("flags", DataType.Integer);
            flagsColumn.Property = "_flags";
            flagsColumn.IsPrimary = false;
            flagsColumn.IsIdentity = false;
            flagsColumn.MaxNumKey = 0;
            IndexDefinition idxamvotemtgchange0;
            IndexDefinition idxamvotemtgchange1;

            
            // Index amvotemtgchange1 is unique over the key column alone; the local variable names
            // count from 0, while the index names count from 1.
            idxamvotemtgchange0 = new IndexDefinition("amvotemtgchange1",new ColumnDefinition[] { amvotemtgchngnumColumn });
            idxamvotemtgchange0.IsUnique = true;
            // Index over ammeetingnum that is not marked unique, so it does not stop several
            // change rows from sharing one meeting number.
            idxamvotemtgchange1 = new IndexDefinition("amvotemtgchange2",new ColumnDefinition[] { ammeetingnumColumn });
            // Column order here matches the field order, the map action and Columns.All; the table
            // is placed in DbSpace.Data.
            return new TableDefinition("amvotemtgchange", new ColumnDefinition[] { amvotemtgchngnumColumn, ammeetingnumColumn, lastmodifiedColumn, objectnumColumn, objecttypeColumn, flagsColumn }, new IndexDefinition[] {  idxamvotemtgchange0, idxamvotemtgchange1}, DbSpace.Data, typeof(amvotemtgchange), "dranerel");
        }
    
        /// <summary>
        /// Each column object is created from _tableDef; reading any member first runs the outer
        /// class's static initializer, so the definition is always built before these columns are.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn AMVOTEMTGCHNGNUM = DatabaseColumn.Create<IntegerColumn>("amvotemtgchngnum", _tableDef);
            public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("ammeetingnum", _tableDef);
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
            public static readonly IntegerColumn OBJECTNUM = DatabaseColumn.Create<IntegerColumn>("objectnum", _tableDef);
            public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(AMVOTEMTGCHNGNUM, AMMEETINGNUM, LASTMODIFIED, OBJECTNUM, OBJECTTYPE, FLAGS);
        }

        /// <summary>
        /// Compile-time copies of the column names for callers that need plain strings; they must
        /// stay equal to the literals in initTableDef and Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const String AMVOTEMTGCHNGNUM = "amvotemtgchngnum";
            public const String AMMEETINGNUM = "ammeetingnum";
            public const String LASTMODIFIED = "lastmodified";
            public const String OBJECTNUM = "objectnum";
            public const String OBJECTTYPE = "objecttype";
            public const String FLAGS = "flags";
        }
        #endregion


    }
}
