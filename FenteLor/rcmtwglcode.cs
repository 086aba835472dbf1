/*
 * Maps one row of the five-column rcmtwglcode table to an object, built the same way as rcmtwgl.
 * It has a shared static table definition, typed handles in Columns, constant names in
 * ColumnNames, a map action that binds backing fields by reference, and a SetMaxnumKey that fills
 * a zero key from its own LegacyKeys entry. It differs in placing the table and its single unique
 * index in DbSpace.Control, and in having one property whose name cannot match its column.
 */
namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Meldanix.Data;
    using Meldanix.ADCU;
    using FenteLor.Common;

    [Serializable()]
    public sealed class rcmtwglcode : DataObject
    {
        #region Private Fields

        /// <summary>
        /// Primary key; it stays 0 until SetMaxnumKey generates a value or the mapper writes one.
        /// </summary>
        private long _rcmtwglcodenum;
        private string _rcmtwglcodedesc = Default.ONBASE_DEFAULT_STRING;
        private string _rcmtwglcode = Default.ONBASE_DEFAULT_STRING;
        private Int64 _rcmfacilitynum;
        private Int64 _isactive;
        
        /// <summary>
        /// initTableDef builds this during type initialization. Columns reads it, so initTableDef
        /// must never refer to Columns, or the handles would be built while this field is still
        /// null.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Public Methods

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Public Properties

        public long rcmtwglcodenum
        {
            get
            {
                return _rcmtwglcodenum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmtwglcodenum, value, nameof(rcmtwglcodenum));
            }
        }

        public string rcmtwglcodedesc
        {
            get
            {
                return _rcmtwglcodedesc;
            }
            set
            {
                setFieldIfDifferent(ref _rcmtwglcodedesc, value, nameof(rcmtwglcodedesc));
            }
        }

        /// <summary>
        /// Named with a trailing underscore because C# forbids a member with the same name as its
        /// enclosing type, and the column is called rcmtwglcode. The setter therefore passes the
        /// literal "rcmtwglcode": nameof would give "rcmtwglcode_", which no longer matches the
        /// column name.
        /// </summary>
        public string rcmtwglcode_
        {
            get
            {
                return _rcmtwglcode;
            }
            set
            {
                setFieldIfDifferent(ref _rcmtwglcode, value, "rcmtwglcode");
            }
        }

        public Int64 rcmfacilitynum
        {
            get
            {
                return _rcmfacilitynum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmfacilitynum, value, nameof(rcmfacilitynum));
            }
        }

        /// <summary>
        /// Held as Int64, and nothing in this class limits it to particular values.
        /// </summary>
        public Int64 isactive
        {
            get
            {
                return _isactive;
            }
            set
            {
                setFieldIfDifferent(ref _isactive, value, nameof(isactive));
            }
        }

        #endregion

        #region Columns Class

        public static class Columns
        {
            public readonly static IntegerColumn RCMTWGLCODENUM = DatabaseColumn.Create<IntegerColumn>("rcmtwglcodenum", _tableDef);
            public readonly static CharColumn RCMTWGLCODEDESC = DatabaseColumn.Create<CharColumn>("rcmtwglcodedesc", _tableDef);
            public readonly static CharColumn RCMTWGLCODE = DatabaseColumn.Create<CharColumn>("rcmtwglcode", _tableDef);
            public readonly static IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>("rcmfacilitynum", _tableDef);
            public readonly static IntegerColumn ISACTIVE = DatabaseColumn.Create<IntegerColumn>("isactive", _tableDef);

            /// <summary>
            /// The five handles, in the same order as the column list in initTableDef and the map
            /// action.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RCMTWGLCODENUM,
                                                                            RCMTWGLCODEDESC,
                                                                            RCMTWGLCODE,
                                                                            RCMFACILITYNUM,
                                                                            ISACTIVE });
        }

        #endregion

        #region ColumnNames Class

        public static class ColumnNames
        {
            public const string RCMTWGLCODENUM = "rcmtwglcodenum";
            public const string RCMTWGLCODEDESC = "rcmtwglcodedesc";
            public const string RCMTWGLCODE = "rcmtwglcode";
            public const string RCMFACILITYNUM = "rcmfacilitynum";
            public const string ISACTIVE = "isactive";
        }

        #endregion

        #region TableName Property

        private static string _tableName;
        /// <summary>
        /// Cached class name, which matches the "rcmtwglcode" literal given to TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Accessing by name string needed for Designer.  Allow for possibility of it changing later.
                if ((object)_tableName == null)
                {
                    _tableName = typeof(rcmtwglcode).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region InitializeColumns

        /// <summary>
        /// Binds all five backing fields by reference, including _rcmtwglcode behind the renamed
        /// property, so mapped values are written without going through the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _rcmtwglcodenum, Columns.RCMTWGLCODENUM);
                objectMapper.MapColumn(ref _rcmtwglcodedesc, Columns.RCMTWGLCODEDESC);
                objectMapper.MapColumn(ref _rcmtwglcode, Columns.RCMTWGLCODE);
                objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
                objectMapper.MapColumn(ref _isactive, Columns.ISACTIVE);
            });
        }

        #endregion

        #region Generate Key

        /// <summary>
        /// As in rcmtwgl, a key is generated only while it is 0, but from a different LegacyKeys
        /// entry, so this table does not draw from rcmtwgl's key entry.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (rcmtwglcodenum == 0)
            {
                rcmtwglcodenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationGenernalLedgerCodeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Defines five columns with a single unique index on the key, placing both the index and
        /// the table in DbSpace.Control where rcmtwgl uses Rowdata. Each Property string must match
        /// its backing field name exactly.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var pcol_rcmtwglcodenum = new ColumnDefinition("rcmtwglcodenum", DataType.Integer) { Property = "_rcmtwglcodenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1125 };
            var pcol_rcmtwglcodedesc = new ColumnDefinition("rcmtwglcodedesc", DataType.Char, 255) { Property = "_rcmtwglcodedesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_rcmtwglcode = new ColumnDefinition("rcmtwglcode", DataType.Char, 255) { Property = "_rcmtwglcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_rcmfacilitynum = new ColumnDefinition("rcmfacilitynum", DataType.Integer) { Property = "_rcmfacilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_isactive = new ColumnDefinition("isactive", DataType.Integer) { Property = "_isactive", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var aind_rcmtwglcodeind1 = new IndexDefinition("rcmtwglcode1", new ColumnDefinition[] { pcol_rcmtwglcodenum }, DbSpace.Control) { IsUnique = true };
            return new TableDefinition("rcmtwglcode", new ColumnDefinition[] { pcol_rcmtwglcodenum, pcol_rcmtwglcodedesc, pcol_rcmtwglcode, pcol_rcmfacilitynum, pcol_isactive}, new IndexDefinition[] { aind_rcmtwglcodeind1 }, DbSpace.Control, typeof(rcmtwglcode), "dranerel");
        }
        /// <summary>
        /// Chains to the base constructor; all fields keep the defaults from their declarations.
        /// </summary>
        public rcmtwglcode()
            : base()
        {
        }
    }
}
