/*
 * Represents one row of raauditxfacilitytype, which links an audit type number to a facility type
 * number and carries no other data. The setters pass values through setFieldIfDifferent, and
 * InitializeColumns binds the two fields to the Columns objects. A static table definition, built
 * once, supplies the column and index layout. Neither column is primary, so no key is generated.
 */
using System;
  
using Meldanix.Data;

namespace FenteLor
{
    ///<summary>
    /// Association between an RA Audit type and a Facility type.
    /// </summary>
    [Serializable]
    public sealed class raauditxfacilitytype :
      Meldanix.Data.DataObject
    {
        private long _raaudittypenum;
        private long _rafacilitytypenum;

        /// <summary>
        /// Built once by the static initializer and returned for every instance; the nested Columns
        /// class reads it to create its two column objects.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The RAAuditType maxnum this facility is associated with.
        /// </summary>
        public long raaudittypenum
        {
            get
            {
                return _raaudittypenum;
            }
            set
            {
                // Both setters go through setFieldIfDifferent with their ColumnNames constant
                // instead of assigning the field directly.
                setFieldIfDifferent(ref _raaudittypenum, value, ColumnNames.RAAUDITTYPENUM);
            }
        }

        /// <summary>
        /// The facility this RA Audit Type is associated with.
        /// </summary>
        public long rafacilitytypenum
        {
            get
            {
                return _rafacilitytypenum;
            }
            set
            {
                setFieldIfDifferent(ref _rafacilitytypenum, value, ColumnNames.RAFACILITYTYPENUM);
            }
        }

        private static string _tableName = null;

        public static string TableName
        {
            get
            {
                // Caches the class name "raauditxfacilitytype" on first read. It matches the table
                // name in initTableDef only while the class keeps that name.
                if (_tableName == null)
                {
                    _tableName = typeof(raauditxfacilitytype).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda binds this instance's two fields, in the same order as the column
            // definitions.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._raaudittypenum, Columns.RAAUDITTYPENUM);
                objectMapper.MapColumn(ref this._rafacilitytypenum, Columns.RAFACILITYTYPENUM);
            });
        }

        /// <summary>
        /// Does nothing, because neither column is marked primary or has a MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Both columns are Integer and neither is primary or identity, so a row is identified
            // only by the pair of values it holds.
            var colDefs = new ColumnDefinition[] {
                new ColumnDefinition("raaudittypenum", DataType.Integer )
                    {
                        Property = "_raaudittypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("rafacilitytypenum", DataType.Integer )
                    {
                        Property = "_rafacilitytypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
            };

            // Two separate single-column indexes are built: raauditxfacilitytype1 on
            // raaudittypenum and raauditxfacilitytype2 on rafacilitytypenum. They pick their
            // columns by array position, so the order of colDefs matters. IsUnique is not set on
            // either, unlike racarrier1.
            TableDefinition tDef = new TableDefinition(
                    "raauditxfacilitytype",
                    colDefs,
                    new IndexDefinition[]
                {
                    new IndexDefinition("raauditxfacilitytype1", new ColumnDefinition[]
                    {
                        colDefs[0],
                    },DbSpace.RATable),
                    new IndexDefinition("raauditxfacilitytype2", new ColumnDefinition[]
                    {
                        colDefs[1],
                    },DbSpace.RATable),
                },
                    DbSpace.RATable,
                    typeof(raauditxfacilitytype),"dranerel");

            return tDef; 
        }
        public static class ColumnNames
        {
            public const string RAAUDITTYPENUM = "raaudittypenum";
            public const string RAFACILITYTYPENUM = "rafacilitytypenum";
        }

        /// <summary>
        /// Reading any member first runs the outer static initializer, so _tableDef exists before
        /// Create is called. All is declared last so that both columns are already assigned when it
        /// is built.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RAAUDITTYPENUM = DatabaseColumn.Create<IntegerColumn>("raaudittypenum", _tableDef);
            public static readonly IntegerColumn RAFACILITYTYPENUM = DatabaseColumn.Create<IntegerColumn>("rafacilitytypenum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                RAAUDITTYPENUM, RAFACILITYTYPENUM
            });
        }
    }
}
