/*
 * Maps one row of the itemredaction table onto a serializable DataObject: three integer key
 * columns, a date and a user number. The static initTableDef runs once, when the type is first
 * used. GetTableDefinition, the nested Columns class and the map action in InitializeColumns all
 * work from that single _tableDef. Setters pass the backing field by reference, with the column
 * name, to setFieldIfDifferent. Getters read the field directly.
 */
using Meldanix.Data;
using FenteLor;
using System;

namespace FenteLor
{
    [System.SerializableAttribute()]
    public sealed class itemredaction : Meldanix.Data.DataObject
    {
        private long _sourceitemnum;
        private long _sourcedocrevnum;
        private long _destitemnum;
        /// <summary>
        /// Starts at the shared default in Common.Default rather than default(DateTime). A new
        /// object holds that value until the setter or the mapper changes it.
        /// </summary>
        private System.DateTime _redactiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        /// <summary>
        /// Filled on the first read of TableName.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Set by the static initializer before any member of this type or of Columns can use it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        public long sourceitemnum
        {
            get
            {
                return _sourceitemnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _sourceitemnum, value, "sourceitemnum");
            }
        }

        public long sourcedocrevnum
        {
            get
            {
                return _sourcedocrevnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _sourcedocrevnum, value, "sourcedocrevnum");
            }
        }

        public long destitemnum
        {
            get
            {
                return _destitemnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _destitemnum, value, "destitemnum");
            }
        }

        public System.DateTime redactiondate
        {
            get
            {
                return _redactiondate;
            }
            set
            {
                // The only setter with DateTime as the type argument. This matches the
                // DateTimeColumn and dateTimeType used for this column elsewhere in the file.
                this.setFieldIfDifferent<System.DateTime>(ref _redactiondate, value, "redactiondate");
            }
        }

        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _usernum, value, "usernum");
            }
        }

        /// <summary>
        /// Entries are built from a name and _tableDef. Four are IntegerColumn and REDACTIONDATE is
        /// a DateTimeColumn, matching the DataType each column gets in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn SOURCEITEMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sourceitemnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SOURCEDOCREVNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sourcedocrevnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DESTITEMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("destitemnum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn REDACTIONDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("redactiondate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// All keeps the field order: the three key columns first, then redactiondate and
            /// usernum.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SOURCEITEMNUM, SOURCEDOCREVNUM, DESTITEMNUM, REDACTIONDATE, USERNUM });
        }

        public static class ColumnNames
        {
            public const string SOURCEITEMNUM = "sourceitemnum";
            public const string SOURCEDOCREVNUM = "sourcedocrevnum";
            public const string DESTITEMNUM = "destitemnum";
            public const string REDACTIONDATE = "redactiondate";
            public const string USERNUM = "usernum";
        }

        /// <summary>
        /// Every instance returns the same static definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Caches the CLR type name, which equals the "itemredaction" name given to the
        /// TableDefinition.
        /// </summary>
        public static string TableName
        	{
        		get
        		{
                    if (null == _tableName)
                    {
                        _tableName = typeof(itemredaction).Name;
                    }
        			return _tableName;
        		}
        	}

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so each ref argument points at this object's own
            // field. _redactiondate is mapped as a DateTime field and the other four as long
            // fields.
            builder.SetMapAction(objectMapper =>
            {
                    objectMapper.MapColumn(ref _sourceitemnum, Columns.SOURCEITEMNUM);
                    objectMapper.MapColumn(ref _sourcedocrevnum, Columns.SOURCEDOCREVNUM);
                    objectMapper.MapColumn(ref _destitemnum, Columns.DESTITEMNUM);
                    objectMapper.MapColumn(ref _redactiondate, Columns.REDACTIONDATE);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            });
        }

        /// <summary>
        /// Empty, so nothing is assigned. This matches initTableDef, where every column has
        /// IsIdentity false and MaxNumKey 0.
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


        /// <summary>
        /// Builds the definition once through the static initializer of _tableDef and returns it
        /// straight from the constructor call. Property on each column names its private field as a
        /// string.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition sourceitemnum = new ColumnDefinition("sourceitemnum", Meldanix.Data.DataType.integerType);
            sourceitemnum.Property = "_sourceitemnum";
            // sourceitemnum, sourcedocrevnum and destitemnum together form the primary key. The
            // same source item and revision can therefore appear in several rows if destitemnum
            // differs, for example source 10, revision 2 paired with destinations 30 and 31.
            sourceitemnum.IsPrimary = true;
            sourceitemnum.IsIdentity = false;
            sourceitemnum.MaxNumKey = 0;
            
            ColumnDefinition sourcedocrevnum = new ColumnDefinition("sourcedocrevnum", Meldanix.Data.DataType.integerType);
            sourcedocrevnum.Property = "_sourcedocrevnum";
            sourcedocrevnum.IsPrimary = true;
            sourcedocrevnum.IsIdentity = false;
            sourcedocrevnum.MaxNumKey = 0;
            
            ColumnDefinition destitemnum = new ColumnDefinition("destitemnum", Meldanix.Data.DataType.integerType);
            destitemnum.Property = "_destitemnum";
            destitemnum.IsPrimary = true;
            destitemnum.IsIdentity = false;
            destitemnum.MaxNumKey = 0;
            
            // The only column with dateTimeType. Its Property names the DateTime backing field.
            ColumnDefinition redactiondate = new ColumnDefinition("redactiondate", Meldanix.Data.DataType.dateTimeType);
            redactiondate.Property = "_redactiondate";
            redactiondate.IsPrimary = false;
            redactiondate.IsIdentity = false;
            redactiondate.MaxNumKey = 0;
            
            ColumnDefinition usernum = new ColumnDefinition("usernum", Meldanix.Data.DataType.integerType);
            usernum.Property = "_usernum";
            usernum.IsPrimary = false;
            usernum.IsIdentity = false;
            usernum.MaxNumKey = 0;

            // The single-column indexes cover each end of the pair, so a lookup by sourceitemnum
            // alone or by destitemnum alone matches an index. The primary key spans all three key
            // columns. Both indexes and the table use DbSpace.Secondary.
            IndexDefinition itemredaction1 = new IndexDefinition("itemredaction1", new ColumnDefinition[] { sourceitemnum}, DbSpace.Secondary);
            IndexDefinition itemredaction2 = new IndexDefinition("itemredaction2", new ColumnDefinition[] { destitemnum}, DbSpace.Secondary);

            return new TableDefinition("itemredaction", new ColumnDefinition[] {
                        sourceitemnum,
                        sourcedocrevnum,
                        destitemnum,
                        redactiondate,
                        usernum }, 
                    new IndexDefinition[] {
                        itemredaction1, 
                        itemredaction2 }, 
                    DbSpace.Secondary, typeof(itemredaction),"dranerel");
        }
    }
}
