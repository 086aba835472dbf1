/*
 * Maps one row of the rimholdset table: an integer key, a 100-character fixed-width name and a
 * variable-length description of up to 64000 characters. initTableDef creates the shared static
 * table definition once, at type initialization. The Columns handles, GetTableDefinition and the
 * field mapping in InitializeColumns all use that definition. Before a new row is stored,
 * SetMaxnumKey generates holdsetnum only while it is still zero.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class rimholdset : Meldanix.Data.DataObject
    {
        public static class ColumnNames
        {
            public const string HOLDSETNUM = "holdsetnum";
            public const string HOLDSETNAME = "holdsetname";
            public const string HOLDSETDESC = "holdsetdesc";
        }

        /// <summary>
        /// Handles read _tableDef when created, which is why initTableDef refers only to
        /// ColumnNames; referring to Columns there would make the handles see a null definition.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn HOLDSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.HOLDSETNUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn HOLDSETNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HOLDSETNAME, _tableDef);
            /// <summary>
            /// VarcharColumn must agree with the VARCHAR type and 64000 length declared for this
            /// column.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn HOLDSETDESC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>(ColumnNames.HOLDSETDESC, _tableDef);
             public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                 HOLDSETNUM,
                 HOLDSETNAME,
                 HOLDSETDESC
            );
        }

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Defaults to 0, which SetMaxnumKey reads as 'no key yet'.
        /// </summary>
        private long _holdsetnum;
        /// <summary>
        /// Text fields start from the shared default string rather than null.
        /// </summary>
        private string _holdsetname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _holdsetdesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        public long holdsetnum
        {
            get { return _holdsetnum; }
            set { setFieldIfDifferent<long>(ref _holdsetnum, value, nameof(rimholdset.holdsetnum)); }
        }

        public string holdsetname
        {
            get { return _holdsetname; }
            // Changes pass through setFieldIfDifferent with the field by reference and the
            // property name.
            set { setFieldIfDifferent<string>(ref _holdsetname, value, nameof(rimholdset.holdsetname)); }
        }

        public string holdsetdesc
        {
            get { return _holdsetdesc; }
            set { setFieldIfDifferent<string>(ref _holdsetdesc, value, nameof(rimholdset.holdsetdesc)); }
        }

        /// <summary>
        /// Cached on first read; the class name equals the table name used in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rimholdset).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the three backing fields by reference to their handles; each field type must match
        /// its column kind.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _holdsetnum, Columns.HOLDSETNUM);
                objectMapper.MapColumn(ref _holdsetname, Columns.HOLDSETNAME);
                objectMapper.MapColumn(ref _holdsetdesc, Columns.HOLDSETDESC);
            });
        }

        /// <summary>
        /// Replaces only a zero key. holdsetnum 0 gets a generated value for dataSourceName under
        /// LegacyKeys.HoldSetNum, while holdsetnum 5 is left as it is.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (holdsetnum == 0)
            {
                holdsetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HoldSetNum);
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
                new ColumnDefinition(ColumnNames.HOLDSETNUM, DataType.INTEGER)
                {
                    // The Property text must follow the private field name by hand, since nameof
                    // is not used.
                    Property = "_holdsetnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 617,
                },
                new ColumnDefinition(ColumnNames.HOLDSETNAME, DataType.CHAR, 100)
                {
                    Property = "_holdsetname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition(ColumnNames.HOLDSETDESC, DataType.VARCHAR, 64000)
                {
                    Property = "_holdsetdesc",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                };

            // The unique index covers cols[0] by position, so the key column must stay first.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("rimholdset1", new ColumnDefinition[] { cols[0] }, DbSpace.INDEX) { IsUnique = true, },
                };

            // Table data goes to DbSpace.DATA while the index goes to DbSpace.INDEX; the type
            // argument links the definition to this class.
            return new TableDefinition("rimholdset", cols, indexes, DbSpace.DATA, typeof(FenteLor.rimholdset), "dranerel");
        }
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

    }
}
