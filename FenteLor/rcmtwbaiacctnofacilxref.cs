/*
 * Maps one row of the rcmtwbaiacctnofacilxref table, which pairs a bank account number of up to 20
 * characters with a facility number under a long id. initTableDef builds the table definition
 * once, when the type is initialized. The base class reads that definition through
 * GetTableDefinition, and the Columns descriptors are built from it. InitializeColumns binds each
 * backing field to its column for loading, while property setters send changes through
 * setFieldIfDifferent with the matching ColumnNames constant. A new row gets its id from
 * SetMaxnumKey, which asks KeyGenerator only while the id is still zero.
 */
using System;
using Meldanix.Data;
using System.ComponentModel;

namespace FenteLor
{
    /// <summary>
    /// I am the POCO for the rcmtwbaiacctnofacilxref table
    /// </summary>
    [Serializable]
    public sealed class rcmtwbaiacctnofacilxref : DataObject
    {
        /// <summary>
        /// This is the primary key, and zero means no key has been assigned yet, which is the case
        /// SetMaxnumKey tests for.
        /// </summary>
        private long _baiacctnofacxnum;
        /// <summary>
        /// This field starts at the shared default string instead of null.
        /// </summary>
        private string _bankaccountno = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _rcmfacilitynum;
        private static string _tableName;

        /// <summary>
        /// This single static instance is built during type initialization and is shared by
        /// GetTableDefinition and the Columns class.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        ///  IntegerColumn
        /// </summary>
        [Description("IntegerColumn")]
        public long baiacctnofacxnum
        {
            get { return _baiacctnofacxnum; }
            // The backing field is passed by ref so the helper can write it, and the column name
            // constant ties the change to this column.
            set { setFieldIfDifferent(ref _baiacctnofacxnum, value, ColumnNames.BAIACCTNOFACXNUM); }
        }

        /// <summary>
        ///  CharColumn(20)
        /// </summary>
        [Description("CharColumn(20)")]
        public string bankaccountno
        {
            get { return _bankaccountno; }
            // This setter follows the same pattern, keyed by the bankaccountno column name.
            set { setFieldIfDifferent(ref _bankaccountno, value, ColumnNames.BANKACCOUNTNO); }
        }

        /// <summary>
        ///  IntegerColumn
        /// </summary>
        [Description("IntegerColumn")]
        public long rcmfacilitynum
        {
            get { return _rcmfacilitynum; }
            set { setFieldIfDifferent(ref _rcmfacilitynum, value, ColumnNames.RCMFACILITYNUM); }
        }

        /// <summary>
        ///  Gets the Table Name used in Unity SQL when building Query's
        /// </summary>
        public static string TableName
        {
            get
            {
                // The class name is computed on the first call and cached, and it equals the table
                // name string used in initTableDef.
                if (null == _tableName)
                {
                    _tableName = typeof(rcmtwbaiacctnofacilxref).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate hands over the backing fields by ref rather than the properties, so
            // values mapped from a row go straight into the fields without passing through
            // setFieldIfDifferent.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _baiacctnofacxnum, Columns.BAIACCTNOFACXNUM);
                objectMapper.MapColumn(ref _bankaccountno, Columns.BANKACCOUNTNO);
                objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
            });
        }

        /// <summary>
        /// Sets the MaxNumKeys for this class from the Source database
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero id is replaced, so an object that already has a key keeps it, and
            // calling this again does not request another key.
            if (baiacctnofacxnum == 0)
            {
                // The local shadows the property; the assignment below uses this. to write the
                // generated key back through the property setter.
                // Going through the setter records the change under ColumnNames.BAIACCTNOFACXNUM,
                // and a save needs that to pick up the new id.
                this.baiacctnofacxnum = KeyGenerator.GenerateLegacyKey(dataSourceName,
                    LegacyKeys.BankAccountNoFacilityXNum);
            }
        }

        /// <summary>
        /// Indicates whether or not to use a key generation technique other than the standard OBKEYS-based method.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // This always returns false, so this type never opts into the non-standard key
            // generation described above.
            get { return false; }
        }

        /// <summary>
        /// Defines the table used to create this object
        /// </summary>
        /// <returns></returns>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition _baiacctnofacxnumColDef = new ColumnDefinition("baiacctnofacxnum", DataType.Integer);
            // Property holds the exact name of the private backing field, so renaming a field
            // means updating this string in step.
            _baiacctnofacxnumColDef.Property = "_baiacctnofacxnum";
            _baiacctnofacxnumColDef.IsPrimary = true;
            _baiacctnofacxnumColDef.IsIdentity = false;
            // Only the primary key column carries a nonzero MaxNumKey, and the other two columns
            // set it to 0.
            _baiacctnofacxnumColDef.MaxNumKey = 1191;

            ColumnDefinition _bankaccountnoColDef = new ColumnDefinition("bankaccountno", DataType.Char, 20);
            _bankaccountnoColDef.Property = "_bankaccountno";
            _bankaccountnoColDef.IsPrimary = false;
            _bankaccountnoColDef.IsIdentity = false;
            _bankaccountnoColDef.MaxNumKey = 0;

            ColumnDefinition _rcmfacilitynumColDef = new ColumnDefinition("rcmfacilitynum", DataType.Integer);
            _rcmfacilitynumColDef.Property = "_rcmfacilitynum";
            _rcmfacilitynumColDef.IsPrimary = false;
            _rcmfacilitynumColDef.IsIdentity = false;
            _rcmfacilitynumColDef.MaxNumKey = 0;

            // This unique index covers the id column alone and lives in the same DbSpace.Rcm as
            // the table.
            IndexDefinition index0 = new IndexDefinition(
                "rcmtwbaiacctnofacilxref1",
                    new ColumnDefinition[]{
                        _baiacctnofacxnumColDef},
                    DbSpace.Rcm);
            index0.IsUnique = true;

            // The columns are listed in the same order the map action in InitializeColumns uses.
            return new TableDefinition(
                                        "rcmtwbaiacctnofacilxref",
                                        new ColumnDefinition[]{
                                            _baiacctnofacxnumColDef,
                                            _bankaccountnoColDef,
                                            _rcmfacilitynumColDef},
                                        new IndexDefinition[] { index0},
                                        DbSpace.Rcm,
                                        typeof(rcmtwbaiacctnofacilxref),
                                        "dranerel");
        }

        public static class Columns
        {
            /// <summary>
            /// These descriptors read _tableDef, so the first access to Columns forces the outer
            /// class's static initialization, which builds the definition first.
            /// </summary>
            public static readonly IntegerColumn BAIACCTNOFACXNUM = DatabaseColumn.Create<IntegerColumn>("baiacctnofacxnum", _tableDef);
            public static readonly CharColumn BANKACCOUNTNO = DatabaseColumn.Create<CharColumn>("bankaccountno", _tableDef);
            public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>("rcmfacilitynum", _tableDef);
            /// <summary>
            /// All bundles the three column descriptors in table order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BAIACCTNOFACXNUM, BANKACCOUNTNO, RCMFACILITYNUM });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants match the column names given in initTableDef and Columns, and they
            /// are the names the property setters pass.
            /// </summary>
            public const string BAIACCTNOFACXNUM = "baiacctnofacxnum";
            public const string BANKACCOUNTNO = "bankaccountno";
            public const string RCMFACILITYNUM = "rcmfacilitynum";
        }
    }
}//end namespace FenteLor
