/*
 * Maps the eplanrole table onto a serializable DataObject, one row per role, holding a numeric
 * key, a name and a sequence number. The schema is built once into the static _tableDef, and the
 * Columns helpers bind to it. InitializeColumns links each backing field to its column by
 * reference. Setters pass changes through setFieldIfDifferent, and SetMaxnumKey assigns a legacy
 * key to a role whose key is still zero.
 */
using Meldanix.Data;

namespace FenteLor
{
    // ReSharper disable once InconsistentNaming
    [System.Serializable]
    public sealed class eplanrole : DataObject
    {
        public static class Columns
        {
            public static readonly IntegerColumn EPROLENUM = DatabaseColumn.Create<IntegerColumn>("eprolenum", _tableDef);
            public static readonly CharColumn EPROLENAME = DatabaseColumn.Create<CharColumn>("eprolename", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(EPROLENUM, EPROLENAME, SEQNUM);            
        }        

        public static class ColumnNames
        {
            public const string EPROLENUM = "eprolenum";
            public const string EPROLENAME = "eprolename";
            public const string SEQNUM = "seqnum";
        }        

        private long _eprolenum;
        /// <summary>
        /// The name starts at the shared default string, not null.
        /// </summary>
        private string _eprolename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _seqnum;
        private static string _tableName;

        /// <summary>
        /// Gets the TableDefinition for this DataObject.
        /// </summary>
        /// <returns>TableDefinition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {            
            return _tableDef;
        }
        public eplanrole()
        {
        }

        [System.NonSerialized]
        private static readonly TableDefinition _tableDef = initTableDef();

        ///<summary>
        ///Maxnum key 
        ///</summary>
        public long eprolenum
        {
            get { return _eprolenum; }
            // Setting eprolenum back to 0 means the next SetMaxnumKey call will replace it.
            set { setFieldIfDifferent(ref _eprolenum, value, "eprolenum"); }
        }

        ///<summary>
        ///Name of role 
        ///</summary>
        public string eprolename
        {
            get { return _eprolename; }
            set { setFieldIfDifferent(ref _eprolename, value, "eprolename"); }
        }

        ///<summary>
        ///Sequence # for report 
        ///</summary>
        public long seqnum
        {
            // seqnum is a plain integer with no ordering enforced here, and it defaults to 0 like
            // the key.
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The class name is cached lazily and equals the table name used in
                    // initTableDef.
                    _tableName = typeof(eplanrole).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // The field-to-column order matches the column list in initTableDef and
                // Columns.All.
                objectMapper.MapColumn(ref _eprolenum, Columns.EPROLENUM);
                objectMapper.MapColumn(ref _eprolename, Columns.EPROLENAME);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means there is no key yet. A new role gets a key from KeyGenerator using
            // LegacyKeys.EPRoleNum for dataSourceName, while a role already holding 7 keeps it.
            if (eprolenum == 0)
            {
                eprolenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPRoleNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var eprolenumDef = new Meldanix.Data.ColumnDefinition("eprolenum", Meldanix.Data.DataType.Integer);
            eprolenumDef.Property = "_eprolenum";
            eprolenumDef.IsPrimary = true;
            eprolenumDef.IsIdentity = false;
            // Only this key column has a nonzero MaxNumKey; the name and seqnum columns use 0.
            eprolenumDef.MaxNumKey = 735;

            // The schema caps eprolename at 64 characters.
            var eprolenameDef = new Meldanix.Data.ColumnDefinition("eprolename", Meldanix.Data.DataType.Char, 64);
            eprolenameDef.Property = "_eprolename";
            eprolenameDef.IsPrimary = false;
            eprolenameDef.IsIdentity = false;
            eprolenameDef.MaxNumKey = 0;

            var seqnumDef = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
            seqnumDef.Property = "_seqnum";
            seqnumDef.IsPrimary = false;
            seqnumDef.IsIdentity = false;
            seqnumDef.MaxNumKey = 0;


            // This unique index covers eprolenum alone and sits in the TABLEIDX space shared with
            // the table.
            var index0 = new Meldanix.Data.IndexDefinition("eplanrole1", new Meldanix.Data.ColumnDefinition[] { eprolenumDef }, Meldanix.Data.DbSpace.TABLEIDX);
            index0.IsUnique = true;
            return new Meldanix.Data.TableDefinition("eplanrole", new Meldanix.Data.ColumnDefinition[] { eprolenumDef, eprolenameDef, seqnumDef }, new Meldanix.Data.IndexDefinition[] { index0 }, Meldanix.Data.DbSpace.TABLEIDX, typeof(FenteLor.eplanrole), "dranerel");
        }
    }
}
