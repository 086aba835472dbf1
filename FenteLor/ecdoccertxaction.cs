/*
 * Maps a two-column link table, each row pairing an ecdoccertnum with an ecactionnum, onto a
 * Meldanix DataObject. initTableDef builds the table definition once when the type initializes.
 * GetTableDefinition returns that definition, and the Columns descriptors are created from it.
 * InitializeColumns binds each private field to its descriptor. SetMaxnumKey does nothing, so both
 * numbers come from the caller and stay 0 if never set.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class ecdoccertxaction : Meldanix.Data.DataObject
    {
        #region private member variables

        /// <summary>
        /// Filled from and written to the row by the map action in InitializeColumns, which takes
        /// the fields by ref rather than going through the properties.
        /// </summary>
        private long _ecdoccertnum;
        private long _ecactionnum;

        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        public static class Columns
        {
            /// <summary>
            /// These names must be the same strings used in initTableDef and ColumnNames, because
            /// all three spell each column out separately.
            /// </summary>
            public static readonly IntegerColumn ECDOCCERTNUM = DatabaseColumn.Create<IntegerColumn>("ecdoccertnum",_tableDef);
            public static readonly IntegerColumn ECACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ecactionnum",_tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECDOCCERTNUM, ECACTIONNUM });
        }

        public static class ColumnNames
        {
            public const string ECDOCCERTNUM = "ecdoccertnum";
            public const string ECACTIONNUM = "ecactionnum";
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region public properties
        public long ecdoccertnum { get { return _ecdoccertnum; } set { setFieldIfDifferent<long>(ref _ecdoccertnum, value, "ecdoccertnum"); } }

        public long ecactionnum { get { return _ecactionnum; } set { setFieldIfDifferent<long>(ref _ecactionnum, value, "ecactionnum"); } }

        /// <summary>
        /// Gets name of the database table to which this class maps.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(ecdoccertxaction).Name;
                }
                return _tableName;
            }
        }

        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _ecdoccertnum, Columns.ECDOCCERTNUM );
                objectMapper.MapColumn(ref _ecactionnum, Columns.ECACTIONNUM );
            });
        }

        /// <summary>
        /// Empty because no column here is marked primary or given a MaxNumKey, so there is no
        /// generated key to fill in.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #region initTableDef

        /// <summary>
        /// populates the table definition (static)
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The index below picks its columns by array position, so reordering these entries
            // changes what ecdoccertxaction1 covers.
            ColumnDefinition[] columnDefs = new ColumnDefinition[]
        {
            // column: ecdoccertnum
            new ColumnDefinition("ecdoccertnum", DataType.Integer)
            {
                // Property names the private backing field, not the public property.
                Property = "_ecdoccertnum"
            },
            // column: ecactionnum
            new ColumnDefinition("ecactionnum", DataType.Integer)
            {
                Property = "_ecactionnum"
            }
        };
            // One index over both columns, in the order ecdoccertnum then ecactionnum; unlike
            // ecdocpreview1, it does not set IsUnique.
            IndexDefinition[] indexDefs = new IndexDefinition[]
            {
                new IndexDefinition("ecdoccertxaction1",new ColumnDefinition[]{columnDefs[0], columnDefs[1]},DbSpace.Data)
            };
            return new TableDefinition("ecdoccertxaction", columnDefs, indexDefs, DbSpace.Data, typeof(FenteLor.ecdoccertxaction), "dranerel");
        }

        #endregion
    }
}
