/*
 * Maps one row of the rimeventset table: an integer key, a 100-character fixed-width name and a
 * variable-length description of up to 64000 characters. initTableDef builds a single static table
 * definition when the type is initialized. The Columns handles, GetTableDefinition and the field
 * mapping in InitializeColumns all share it. SetMaxnumKey assigns a generated key only when
 * eventsetnum is still zero.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class rimeventset : Meldanix.Data.DataObject
    {
        public static class ColumnNames
        {
            public const string EVENTSETNUM = "eventsetnum";
            public const string EVENTSETNAME = "eventsetname";
            public const string EVENTSETDESC = "eventsetdesc";
        }

        /// <summary>
        /// Handles are built from _tableDef, so initTableDef uses ColumnNames and never Columns;
        /// otherwise Columns would see a null definition while the type is still initializing.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn EVENTSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EVENTSETNUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn EVENTSETNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.EVENTSETNAME, _tableDef);
            /// <summary>
            /// VarcharColumn here matches the VARCHAR type declared for this column in
            /// initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn EVENTSETDESC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>(ColumnNames.EVENTSETDESC, _tableDef);
             public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                 EVENTSETNUM,
                 EVENTSETNAME,
                 EVENTSETDESC
            );
        }

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Stays 0 until assigned; SetMaxnumKey treats 0 as 'no key yet'.
        /// </summary>
        private long _eventsetnum;
        /// <summary>
        /// Text fields start from the shared default string rather than null.
        /// </summary>
        private string _eventsetname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _eventsetdesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        public long eventsetnum
        {
            get { return _eventsetnum; }
            set { setFieldIfDifferent<long>(ref _eventsetnum, value, nameof(rimeventset.eventsetnum)); }
        }

        public string eventsetname
        {
            get { return _eventsetname; }
            // Goes through setFieldIfDifferent like every other setter, passing the field by
            // reference and the property name.
            set { setFieldIfDifferent<string>(ref _eventsetname, value, nameof(rimeventset.eventsetname)); }
        }

        public string eventsetdesc
        {
            get { return _eventsetdesc; }
            set { setFieldIfDifferent<string>(ref _eventsetdesc, value, nameof(rimeventset.eventsetdesc)); }
        }

        /// <summary>
        /// Lazily caches the class name, which equals the table name passed to TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rimeventset).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds each field by reference to the column handle of matching kind; all three columns
        /// are mapped.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _eventsetnum, Columns.EVENTSETNUM);
                objectMapper.MapColumn(ref _eventsetname, Columns.EVENTSETNAME);
                objectMapper.MapColumn(ref _eventsetdesc, Columns.EVENTSETDESC);
            });
        }

        /// <summary>
        /// Only a zero key is replaced. eventsetnum 0 receives a generated key for dataSourceName
        /// under LegacyKeys.EventSetNum, while eventsetnum 12 stays 12.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (eventsetnum == 0)
            {
                eventsetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EventSetNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[] 
            {
                new ColumnDefinition(ColumnNames.EVENTSETNUM, DataType.INTEGER)
                {
                    // The Property string must match the private field name by hand. Only this
                    // primary column has a non-zero MaxNumKey.
                    Property = "_eventsetnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 214,
                },
                new ColumnDefinition(ColumnNames.EVENTSETNAME, DataType.CHAR, 100)
                {
                    Property = "_eventsetname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition(ColumnNames.EVENTSETDESC, DataType.VARCHAR, 64000)
                {
                    Property = "_eventsetdesc",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                };

            // A unique index over cols[0], so it depends on the key staying first in the array.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("rimeventset1", new ColumnDefinition[] { cols[0] }, DbSpace.INDEX) { IsUnique = true, },
                };

            return new TableDefinition("rimeventset", cols, indexes, DbSpace.DATA, typeof(FenteLor.rimeventset), "dranerel");
        }
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

    }
}
