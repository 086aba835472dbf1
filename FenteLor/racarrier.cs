/*
 * Represents one racarrier row: a numeric key, a carrier name and a tracking URL. Here
 * racarriernum is marked primary and is covered by the unique index racarrier1. SetMaxnumKey fills
 * the key from KeyGenerator.GenerateLegacyKey only while it is still zero. The setters route
 * through setFieldIfDifferent, InitializeColumns binds the three fields to the Columns objects,
 * and the table definition is built once for the type.
 */
using System;
  
using Meldanix.Data;

namespace FenteLor
{
    ///<summary>
    /// A parcel service and the URL used to track its shipments.
    /// </summary>
    [Serializable]
    public sealed class racarrier :
      Meldanix.Data.DataObject
    {
        private long _racarriernum;
        /// <summary>
        /// Both strings start at Common.Default.ONBASE_DEFAULT_STRING instead of null, so a new
        /// object holds that value until a setter changes it.
        /// </summary>
        private string _carrier = Common.Default.ONBASE_DEFAULT_STRING;
        private string _trackurl = Common.Default.ONBASE_DEFAULT_STRING;

        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The primary key of the parcel service.
        /// </summary>
        public long racarriernum
        {
            get
            {
                return _racarriernum;
            }
            set
            {
                // Like the other setters, this one calls setFieldIfDifferent with its ColumnNames
                // constant instead of assigning the field.
                setFieldIfDifferent(ref _racarriernum, value, ColumnNames.RACARRIERNUM);
            }
        }

        /// <summary>
        /// The name of the parcel service.
        /// </summary>
        public string carrier
        {
            get
            {
                return _carrier;
            }
            set
            {
                setFieldIfDifferent(ref _carrier, value, ColumnNames.CARRIER);
            }
        }

        /// <summary>
        /// Website URL containing the tracking information for this parcel service.
        /// </summary>
        public string trackurl
        {
            get
            {
                return _trackurl;
            }
            set
            {
                setFieldIfDifferent(ref _trackurl, value, ColumnNames.TRACKURL);
            }
        }

        private static string _tableName = null;

        public static string TableName
        {
            get
            {
                // Caches the class name "racarrier" on first read. It agrees with the table name
                // in initTableDef only while the class keeps that name.
                if (_tableName == null)
                {
                    _tableName = typeof(racarrier).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds this instance's three fields in column order. The mapping must name the same
            // fields as the Property strings in initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._racarriernum, Columns.RACARRIERNUM);
                objectMapper.MapColumn(ref this._carrier, Columns.CARRIER);
                objectMapper.MapColumn(ref this._trackurl, Columns.TRACKURL);
            });
        }

        ///<summary>
        /// Retrieve the next number for use as a primary key.
        ///</summary>
        ///<param name="dataSourceName">The datasource to retrieve the next primary key from.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key has been assigned yet. For example, a new carrier with
            // racarriernum 0 receives the generated number, while one that already holds a value
            // such as 12 keeps it. A second call after a key has been set therefore does not call
            // the generator again.
            if (this.racarriernum == 0)
            {
                // The key is assigned through the property, not the field, so it passes through
                // setFieldIfDifferent like any other edit.
                this.racarriernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RACarrierNum);
            }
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
            // racarriernum is the only column marked primary and the only one with a nonzero
            // MaxNumKey. carrier is a Char column of length 100, and trackurl is a Varchar of
            // length 64000.
            var colDefs = new ColumnDefinition[] {
                new ColumnDefinition("racarriernum", DataType.Integer )
                    {
                        Property = "_racarriernum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 461
                    },
                new ColumnDefinition("carrier", DataType.Char, 100)
                    {
                        Property = "_carrier",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("trackurl", DataType.Varchar, 64000)
                    {
                        Property = "_trackurl",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
            };

            // racarrier1 covers colDefs[0] alone and is marked unique, so no two rows may share a
            // racarriernum.
            return new TableDefinition(
                    "racarrier",
                    colDefs,
                    new IndexDefinition[]
                {
                    new IndexDefinition("racarrier1", new ColumnDefinition[]
                    {
                        colDefs[0],
                    },DbSpace.RATable) { IsUnique = true },
                },
                    DbSpace.RATable,
                    typeof(racarrier),"dranerel");
        }
        public static class ColumnNames
        {
            public const string RACARRIERNUM = "racarriernum";
            public const string CARRIER = "carrier";
            public const string TRACKURL = "trackurl";
        }

        /// <summary>
        /// Reading any member first runs the outer static initializer, so _tableDef is ready. All
        /// must stay below the three column fields because static initializers run in textual
        /// order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RACARRIERNUM = DatabaseColumn.Create<IntegerColumn>("racarriernum", _tableDef);
            public static readonly CharColumn CARRIER = DatabaseColumn.Create<CharColumn>("carrier", _tableDef);
            public static readonly VarcharColumn TRACKURL = DatabaseColumn.Create<VarcharColumn>("trackurl", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                RACARRIERNUM, CARRIER, TRACKURL
            });
        }
    }
}
