/*
 * Maps rows of the raclaimlinexref table onto a serializable data object, linking a billing line
 * number to a claim number through two Int32 columns. initTableDef builds the table definition
 * once, and the column descriptors, GetTableDefinition and the column mapping all share it. Each
 * column name therefore has to agree across initTableDef, Columns, ColumnNames and
 * InitializeColumns. Since no column is primary, SetMaxnumKey assigns nothing.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Represents the persisted context for the raclaimlinexref data object
    /// </summary>
    [Serializable]
    public sealed class raclaimlinexref : DataObject
    {
        /// <summary>
        /// Built when the type is first initialized; the descriptors in Columns read this field, so
        /// they bind to this same definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region DatabaseColumn Static Definitions

        public static class Columns
        {
            /// <summary>
            /// Each descriptor binds a column name to the shared definition; the name must match
            /// the one given in initTableDef or the descriptor will not line up with a defined
            /// column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RAPTBILLINGLNNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("raptbillinglnnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RACLAIMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("raclaimnum", _tableDef);

            /// <summary>
            /// Groups both descriptors for code that works on the whole column set.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                RAPTBILLINGLNNUM,
                RACLAIMNUM
            });
        }

        /// <summary>
        /// These constants repeat the descriptor names as compile-time strings, so renaming a
        /// column means changing both places.
        /// </summary>
        public static class ColumnNames
        {
            public const string RAPTBILLINGLNNUM = "raptbillinglnnum";
            public const string RACLAIMNUM = "raclaimnum";
        }

        #endregion
        
        #region Table Properties

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        #region raptbillinglnnum

        /// <seealso cref="Meldanix.Data.IntegerColumn"/>
        /// <seealso cref="DataColumnTypes.Int32"/>
        private long _raptbillinglnnum;

        /// <summary>
        /// Get/set for the raptbillinglnnum column of the raclaimlinexref table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public long raptbillinglnnum
        {
            get { return _raptbillinglnnum;}
            // The setter passes the column name to setFieldIfDifferent instead of writing the
            // field directly.
            set
            { setFieldIfDifferent(ref _raptbillinglnnum, value, "raptbillinglnnum"); }
        }

        #endregion
        #region raclaimnum

        /// <seealso cref="Meldanix.Data.IntegerColumn"/>
        /// <seealso cref="DataColumnTypes.Int32"/>
        private long _raclaimnum;

        /// <summary>
        /// Get/set for the raclaimnum column of the raclaimlinexref table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public long raclaimnum
        {
            get { return _raclaimnum;}
            set
            { setFieldIfDifferent(ref _raclaimnum, value, "raclaimnum"); }
        }

        #endregion
    
        public static string TableName
        {
            get
            {
                // Filled on first read from the type name, which equals the table name passed in
                // initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(raclaimlinexref).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName;
        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                {
                    // The fields go by ref so the mapper can read and write them directly when a
                    // row is loaded or saved.
                    objectMapper.MapColumn(ref _raptbillinglnnum, Columns.RAPTBILLINGLNNUM);
                    objectMapper.MapColumn(ref _raclaimnum, Columns.RACLAIMNUM);
                });
        }

        #region Maxnumkey Methods
        /// <summary>
        /// Assigns nothing: neither column is primary and both definitions carry MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
                

		/// <summary>
        /// Gets a value to indicate if the dataobject uses non-standard maxnum key generation
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region Table Definition

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefs = new ColumnDefinition[]
                {
                    new ColumnDefinition("raptbillinglnnum", DataType.Int32) { Property = "_raptbillinglnnum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("raclaimnum", DataType.Int32) { Property = "_raclaimnum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                };

            // Each column gets its own index so lookups from either side of the link can use one.
            // Neither index is unique and there is no primary key, so duplicate pairs are not
            // rejected at this level.
            IndexDefinition[] indexDefs = new IndexDefinition[]
                {
                    new IndexDefinition("raclaimlinexref1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Default), // raptbillinglnnum
                    new IndexDefinition("raclaimlinexref2", new ColumnDefinition[] { columnDefs[1] }, DbSpace.Default), // raclaimnum
                };
            // Bundles the table name, columns, indexes, storage space and owning type into the
            // single definition kept in _tableDef.
            return new TableDefinition(
                "raclaimlinexref",
                columnDefs,
                indexDefs,
                DbSpace.Default,
                typeof(raclaimlinexref),
                "dranerel");
        }
        #endregion
    }
}
