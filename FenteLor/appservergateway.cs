/*
 * Describes one table row holding a gateway's number, a name of up to 60 characters, and several
 * number settings such as refresh, pull interval, expiry, disk cache size and flags. Unlike the
 * link classes, it has a single-column key, and a unique index enforces that key. It also has a
 * legacy key generator, which SetMaxnumKey runs only when the number is still 0. initTableDef
 * builds the shared static definition used by Columns and GetTableDefinition. InitializeColumns
 * binds every backing field to its column for the mapper.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class appservergateway : DataObject
    {
        /// <summary>
        /// APPSERVGATEWAYNAME is the only CharColumn; every other column is an IntegerColumn, and
        /// All lists all seven in definition order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn APPSERVGATEWAYNUM = DatabaseColumn.Create<IntegerColumn>("appservgatewaynum", _tableDef);
            public static readonly CharColumn APPSERVGATEWAYNAME = DatabaseColumn.Create<CharColumn>("appservgatewayname", _tableDef);
            public static readonly IntegerColumn AUTOREFRESHDOCS = DatabaseColumn.Create<IntegerColumn>("autorefreshdocs", _tableDef);
            public static readonly IntegerColumn PULLINTERVAL = DatabaseColumn.Create<IntegerColumn>("pullinterval", _tableDef);
            public static readonly IntegerColumn EXPIRETIME = DatabaseColumn.Create<IntegerColumn>("expiretime", _tableDef);
            public static readonly IntegerColumn MAXDISKCACHESIZE = DatabaseColumn.Create<IntegerColumn>("maxdiskcachesize", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { APPSERVGATEWAYNUM, APPSERVGATEWAYNAME, AUTOREFRESHDOCS, PULLINTERVAL, EXPIRETIME, MAXDISKCACHESIZE, FLAGS });
        }

        public static class ColumnNames
        {
            public const string APPSERVGATEWAYNUM = "appservgatewaynum";
            public const string APPSERVGATEWAYNAME = "appservgatewayname";
            public const string AUTOREFRESHDOCS = "autorefreshdocs";
            public const string PULLINTERVAL = "pullinterval";
            public const string EXPIRETIME = "expiretime";
            public const string MAXDISKCACHESIZE = "maxdiskcachesize";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Filled on the class's first use; the Columns fields read it, so initTableDef must never
        /// read Columns back.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _appservgatewaynum;

        /// <summary>
        /// The name starts at a shared default string constant instead of null, while every number
        /// field starts at 0.
        /// </summary>
        private string _appservgatewayname = Common.Default.ONBASE_DEFAULT_STRING;

        private long _autorefreshdocs;

        private long _pullinterval;

        private long _expiretime;

        private long _maxdiskcachesize;

        private long _flags;


        private static string _tableName;

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("appservgatewaynum", DataType.Integer)
                {
                    // This is the only column in these definitions with a nonzero MaxNumKey; the
                    // key column is not an identity column, so its value comes from SetMaxnumKey
                    // or the caller.
                    Property = "_appservgatewaynum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 689,                    
                },
                
                new ColumnDefinition("appservgatewayname", DataType.Character, 60)
                {
                    Property = "_appservgatewayname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("autorefreshdocs", DataType.Integer)
                {
                    Property = "_autorefreshdocs",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("pullinterval", DataType.Integer)
                {
                    Property = "_pullinterval",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("expiretime", DataType.Integer)
                {
                    Property = "_expiretime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("maxdiskcachesize", DataType.Integer)
                {
                    Property = "_maxdiskcachesize",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },
            };
            
            // One index, on columns[0], the gateway number.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("appservergateway1",
                new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL),
            };
                
            // Uniqueness is set after construction through the array element, so it applies to the
            // same index object passed on to TableDefinition.
            indexes[0].IsUnique = true;
  
            return new TableDefinition("appservergateway", columns, indexes, DbSpace.DRANEREL, typeof(appservergateway), "dranerel");
        }

        ///<summary>
        ///The constructor. Create a new instance of the appservergateway class.
        ///</summary>
        public appservergateway():base()
        {
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long appservgatewaynum
        {
            get { return _appservgatewaynum;  }
            set { setFieldIfDifferent(ref _appservgatewaynum, value, "appservgatewaynum"); }
        }


        /// <summary>
        /// The 60-character limit is declared in the column definition, and this setter does no
        /// length check of its own before handing the value to the base class.
        /// </summary>
        public string appservgatewayname
        {
            get { return _appservgatewayname;  }
            set { setFieldIfDifferent(ref _appservgatewayname, value, "appservgatewayname"); }
        }


        /// <summary>
        /// These settings are plain stored numbers, and nothing in this class interprets or bounds
        /// them.
        /// </summary>
        public long autorefreshdocs
        {
            get { return _autorefreshdocs;  }
            set { setFieldIfDifferent(ref _autorefreshdocs, value, "autorefreshdocs"); }
        }


        public long pullinterval
        {
            get { return _pullinterval;  }
            set { setFieldIfDifferent(ref _pullinterval, value, "pullinterval"); }
        }


        public long expiretime
        {
            get { return _expiretime;  }
            set { setFieldIfDifferent(ref _expiretime, value, "expiretime"); }
        }


        public long maxdiskcachesize
        {
            get { return _maxdiskcachesize;  }
            set { setFieldIfDifferent(ref _maxdiskcachesize, value, "maxdiskcachesize"); }
        }


        public long flags
        {
            get { return _flags;  }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// The name of the table for the appservergateway class.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(appservergateway).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Binding by ref lets the mapper load and read all seven fields directly, bypassing the
        /// setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _appservgatewaynum, Columns.APPSERVGATEWAYNUM);                
                objectMapper.MapColumn(ref _appservgatewayname, Columns.APPSERVGATEWAYNAME);                
                objectMapper.MapColumn(ref _autorefreshdocs, Columns.AUTOREFRESHDOCS);                
                objectMapper.MapColumn(ref _pullinterval, Columns.PULLINTERVAL);                
                objectMapper.MapColumn(ref _expiretime, Columns.EXPIRETIME);                
                objectMapper.MapColumn(ref _maxdiskcachesize, Columns.MAXDISKCACHESIZE);                
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);                
            });
        }
        
        /// <summary>
        /// Treats 0 as an unassigned key. A new object with appservgatewaynum 0 gets a value from
        /// KeyGenerator.GenerateLegacyKey for the given data source, using
        /// LegacyKeys.AppServGatewayNum. A second call then sees a nonzero number and leaves it as
        /// it is. A number set beforehand is never replaced.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.appservgatewaynum == 0) 
            {
                // Assigns through the property, not the field, so the new key goes through
                // setFieldIfDifferent like any other write.
                this.appservgatewaynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AppServGatewayNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }
    }
}
