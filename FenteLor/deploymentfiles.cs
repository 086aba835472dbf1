/*
 * Maps rows of the deploymentfiles table onto an object with three long fields and one string
 * field, on top of the Meldanix.Data DataObject base class. initTableDef builds one static
 * TableDefinition when the type is first initialized. All instances share it, and both
 * GetTableDefinition and the Columns helpers hand it out. Property setters pass changes to the
 * base class together with the matching column name. InitializeColumns binds each backing field by
 * reference to its column. No key is generated, because SetMaxnumKey is empty and no column is
 * marked primary.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable()]
    public sealed class deploymentfiles : Meldanix.Data.DataObject
    {
        #region Inner Classes
        public static class Columns
        {
            /// <summary>
            /// Each column object is built from its name and the shared _tableDef, so the outer
            /// type's static _tableDef has to be in place before any Columns member is read.
            /// initTableDef never reads Columns, so the two static initializers cannot wait on each
            /// other.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DEPLOYMENTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DEPLOYMENTID, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn VERSIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.VERSIONNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn ASMVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ASMVERSION, _tableDef);
            /// <summary>
            /// All lists the four columns in the same order as the column array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(DEPLOYMENTID, VERSIONNUM, ITEMNUM, ASMVERSION);
        }
        #endregion
        #region Static
        public static class ColumnNames
        {
            /// <summary>
            /// These constants must match the literal names given to ColumnDefinition in
            /// initTableDef, because Columns pairs them with that definition.
            /// </summary>
            public const string DEPLOYMENTID = "deploymentid";
            public const string VERSIONNUM = "versionnum";
            public const string ITEMNUM = "itemnum";
            public const string ASMVERSION = "asmversion";
        }
        #endregion
        #region Member Variables

        long _deploymentid;
        long _versionnum;
        long _itemnum;
        /// <summary>
        /// Starts from the shared default string instead of null, while the long fields start at 0.
        /// </summary>
        string _asmversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion
        #region Public Properties

        public long deploymentid
        {
            get { return _deploymentid; }
            // Writes go through setFieldIfDifferent with the column name rather than assigning
            // _deploymentid directly; the other setters follow the same pattern.
            set { this.setFieldIfDifferent<long>(ref _deploymentid, value, ColumnNames.DEPLOYMENTID); }
        }
        public long versionnum
        {
            get { return _versionnum; }
            set { this.setFieldIfDifferent<long>(ref _versionnum, value, ColumnNames.VERSIONNUM); }
        }
        public long itemnum
        {
            get { return _itemnum; }
            set { this.setFieldIfDifferent<long>(ref _itemnum, value, ColumnNames.ITEMNUM); }
        }
        public string asmversion
        {
            get { return _asmversion; }
            set { this.setFieldIfDifferent<string>(ref _asmversion, value, ColumnNames.ASMVERSION); }
        }
        #endregion
        #region DataObject
        #region TableName

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Computed on first use from the type name, which equals the table name literal in
                // initTableDef. Concurrent first calls would each store the same string.
                return _tableName ?? (_tableName = typeof(deploymentfiles).Name);
            }
        }
        #endregion

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Returns the static definition, so every instance reports the same object.
            return _tableDef;
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The map action takes the fields by ref, so the mapper reads and writes the private
            // fields directly and does not go through the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _deploymentid, Columns.DEPLOYMENTID);
                objectMapper.MapColumn(ref _versionnum, Columns.VERSIONNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _asmversion, Columns.ASMVERSION);
            });
        }

        /// <summary>
        /// Empty: every column here has MaxNumKey 0, so this type assigns no key value.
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
            ColumnDefinition DEPLOYMENTID = new Meldanix.Data.ColumnDefinition("deploymentid", Meldanix.Data.DataType.Integer);
            // Property holds the backing field's name as text, so renaming the field does not
            // update this string.
            DEPLOYMENTID.Property = "_deploymentid";
            DEPLOYMENTID.IsPrimary = false;
            DEPLOYMENTID.IsIdentity = false;
            DEPLOYMENTID.MaxNumKey = 0;
            ColumnDefinition VERSIONNUM = new Meldanix.Data.ColumnDefinition("versionnum", Meldanix.Data.DataType.Integer);
            VERSIONNUM.Property = "_versionnum";
            VERSIONNUM.IsPrimary = false;
            VERSIONNUM.IsIdentity = false;
            VERSIONNUM.MaxNumKey = 0;
            ColumnDefinition ITEMNUM = new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer);
            ITEMNUM.Property = "_itemnum";
            ITEMNUM.IsPrimary = false;
            ITEMNUM.IsIdentity = false;
            ITEMNUM.MaxNumKey = 0;
            // asmversion is the only text column, declared as Char with a length of 30.
            ColumnDefinition ASMVERSION = new Meldanix.Data.ColumnDefinition("asmversion", Meldanix.Data.DataType.Char, 30);
            ASMVERSION.Property = "_asmversion";
            ASMVERSION.IsPrimary = false;
            ASMVERSION.IsIdentity = false;
            ASMVERSION.MaxNumKey = 0;
            // The index variable named PRIMARY covers deploymentid and versionnum together and
            // sits in DbSpace.Extra, the same space as the table. IsUnique is not set on it.
            IndexDefinition PRIMARY = new Meldanix.Data.IndexDefinition("deploymentfiles1", new Meldanix.Data.ColumnDefinition[] { DEPLOYMENTID, VERSIONNUM }, Meldanix.Data.DbSpace.Extra);
            return new Meldanix.Data.TableDefinition("deploymentfiles", new Meldanix.Data.ColumnDefinition[] { DEPLOYMENTID, VERSIONNUM, ITEMNUM, ASMVERSION }, new Meldanix.Data.IndexDefinition[] { PRIMARY }, DbSpace.Extra, typeof(deploymentfiles), "dranerel");
        }
        #endregion
        /// <summary>
        /// Static, so it is built once per type. No other static field initializer reads it, so its
        /// position at the end of the class does not matter.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
