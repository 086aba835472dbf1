/*
 * Maps the schedulertaskxschedule table, a three-column row that pairs a schedtasknum with a
 * schedulenum and carries a flags value. Both pair columns are marked primary, so a row is
 * identified by the combination. SetMaxnumKey does nothing here, which leaves both key values to
 * be set by the caller. The shared table definition is built during static initialization, and
 * Columns creates its column objects against it. Setters route through setFieldIfDifferent, and
 * InitializeColumns binds the three fields by ref for row mapping.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{

    /// <summary>
    /// This class was generated from a table named schedulertaskxschedule
    /// </summary>
    [Serializable]
    public sealed class schedulertaskxschedule : DataObject
    {
    #region Private fields.
        /// <summary>
        /// No key generation applies to either primary field, so both stay 0 unless set explicitly.
        /// </summary>
        private long _schedtasknum;
        private long _schedulenum;
        private long _flags;
    #endregion


    #region Table Definition section.

        /// <summary>
        /// This runs before _tableName's initializer because static initializers run in textual
        /// order. initTableDef fills _tableName through TableName, and the later null initializer
        /// clears it again, so the getter simply recomputes the same name.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = schedulertaskxschedule.initTableDef();
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef ;
        }

        /// <summary>
        /// This class holds all the tables definition for the table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading the outer _tableDef here forces the outer class's static initialization, so
            /// the definition exists before these column objects are made. Each name must match
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn> ("schedtasknum", _tableDef);
            public static readonly IntegerColumn SCHEDULENUM = DatabaseColumn.Create<IntegerColumn> ("schedulenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn> ("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create (new DatabaseColumn[] {
                SCHEDTASKNUM, 
                SCHEDULENUM, 
                FLAGS});

        }

        public static class ColumnNames
        {
            public const string SCHEDTASKNUM = "schedtasknum";
            public const string SCHEDULENUM = "schedulenum";
            public const string FLAGS = "flags";
        }

    #endregion

    #region Static strings

        private static string _tableName = null;
    #endregion

        internal static TableDefinition initTableDef()
        {
			// Columns 0 and 1 are both IsPrimary with MaxNumKey 0, giving a composite key with no
			// generated part.
			ColumnDefinition[] columns = new ColumnDefinition[3];
			columns[0] = new ColumnDefinition("schedtasknum", DataType.Integer);
			columns[0].Property = "_schedtasknum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("schedulenum", DataType.Integer);
			columns[1].Property = "_schedulenum";
			columns[1].IsPrimary = true;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("flags", DataType.Integer);
			columns[2].Property = "_flags";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// The single index covers schedtasknum only and is not marked unique, so several rows
			// may share one schedtasknum. The table and index both live in DbSpace.BigppDataAdmin.
			IndexDefinition[] indexes = new IndexDefinition[1];
			indexes[0] = new IndexDefinition("schedulertaskxschedule1", new ColumnDefinition[] {columns[0]}, DbSpace.BigppDataAdmin);
			return new TableDefinition(TableName, columns, indexes, DbSpace.BigppDataAdmin, typeof(schedulertaskxschedule), "dranerel");
        }


    #region Constructors


        public schedulertaskxschedule()
        {
        }
    #endregion

    #region Public Properties


        public long schedtasknum 
        {
            get
            {
                return this._schedtasknum;
            }
            set
            {
                setFieldIfDifferent (ref this._schedtasknum, value, "schedtasknum");
            }
        }


        public long schedulenum 
        {
            get
            {
                return this._schedulenum;
            }
            set
            {
                setFieldIfDifferent (ref this._schedulenum, value, "schedulenum");
            }
        }


        public long flags 
        {
            get
            {
                return this._flags;
            }
            set
            {
                setFieldIfDifferent (ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// Static accessor property that gets the name of the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof (schedulertaskxschedule).Name;
                }

                return _tableName;
            }
        }
	#endregion

        /// <summary>
        /// Initialize the database columns and set the object mapper function
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each field by ref to its column in the same order as Columns.All. A new column
            // needs matching entries here, in Columns, in ColumnNames and in initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
                objectMapper.MapColumn(ref _schedulenum, Columns.SCHEDULENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// No auto-generated primary keys.
        /// </summary>
        public override void SetMaxnumKey (string dataSourceName) {}

        /// <summary>
        /// Uses MaxNum Key generation for primary keys of this data object.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
    }
}
