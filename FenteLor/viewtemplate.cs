/*
 * Maps one row of the viewtemplate table onto a serializable object made of the key, a
 * 255-character description and three Integer columns. A single static TableDefinition backs
 * GetTableDefinition and the Columns handles. InitializeColumns registers the delegate that maps
 * fields by reference. Setters call setFieldIfDifferent with their column names, and SetMaxnumKey
 * fills viewtemplatenum from KeyGenerator when it is zero.
 */
using System;
using Meldanix.Data;
using Logger = Microsoft.Extensions.Logging.ILogger;
using FenteLor.Common;
namespace FenteLor
{
    [Serializable]
    public sealed class viewtemplate : DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key; stays 0 until SetMaxnumKey or a caller sets it.
        /// </summary>
        private long _viewtemplatenum;
        public long viewtemplatenum
        {
            get { return _viewtemplatenum; }
            set { setFieldIfDifferent<long>(ref _viewtemplatenum, value, "viewtemplatenum"); }
        }
        /// <summary>
        /// Begins as Default.ONBASE_DEFAULT_STRING; its column is defined 255 wide in initTableDef.
        /// </summary>
        private string _description = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string description
        {
            get { return _description; }
            set { setFieldIfDifferent<string>(ref _description, value, "description"); }
        }
        private long _vendornarchivenum;
        public long vendornarchivenum
        {
            get { return _vendornarchivenum; }
            set { setFieldIfDifferent<long>(ref _vendornarchivenum, value, "vendornarchivenum"); }
        }
        /// <summary>
        /// notviewable is a long on an Integer column rather than a bool, so any value can be
        /// stored; this class gives no meaning to nonzero values.
        /// </summary>
        private long _notviewable;
        public long notviewable
        {
            get { return _notviewable; }
            set { setFieldIfDifferent<long>(ref _notviewable, value, "notviewable"); }
        }
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }
        private static string _tableName;
        /// <summary>
        /// The name of the table in the Onbase Database. <para/>
        /// </summary>
        public static string TableName
        {
            get
            {
                // The first read computes typeof(viewtemplate).Name; every later read returns the
                // cached string.
                if (_tableName == null)
                {
                    _tableName = typeof(viewtemplate).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Only registers the delegate; the mapper later receives refs to the five private
            // fields, bypassing the property setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _viewtemplatenum, Columns.VIEWTEMPLATENUM);
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
                objectMapper.MapColumn(ref _vendornarchivenum, Columns.VENDORNARCHIVENUM);
                objectMapper.MapColumn(ref _notviewable, Columns.NOTVIEWABLE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // The long key is compared with 0d after conversion; 0 triggers generation for
            // dataSourceName from LegacyKeys.ViewTemplateNum, while a set key such as 3 is kept,
            // so repeated calls do nothing more.
            if (this.viewtemplatenum == 0d)
                this.viewtemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ViewTemplateNum);
        }
        /// <summary>
        /// Gets the value which indicates whether this <see cref="DataObject"/> uses
        /// non-standard key generation patterns (other than ONBASE_MAX or database identity).
        /// </summary>
        /// <value>False</value>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        /// <summary>
        /// Shared by all instances and read by Columns when that class initializes.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition _colViewtemplatenum = new ColumnDefinition("viewtemplatenum", DataType.Integer);
            _colViewtemplatenum.Property = "_viewtemplatenum";
            _colViewtemplatenum.IsPrimary = true;
            _colViewtemplatenum.IsIdentity = false;
            // The key column alone is primary, non-identity and given a nonzero MaxNumKey, 966.
            _colViewtemplatenum.MaxNumKey = 966;
            ColumnDefinition _colDescription = new ColumnDefinition("description", DataType.Char, 255);
            _colDescription.Property = "_description";
            _colDescription.IsPrimary = false;
            _colDescription.IsIdentity = false;
            _colDescription.MaxNumKey = 0;
            // vendornarchivenum is a plain Integer column with no index or constraint here.
            ColumnDefinition _colVendornarchivenum = new ColumnDefinition("vendornarchivenum", DataType.Integer);
            _colVendornarchivenum.Property = "_vendornarchivenum";
            _colVendornarchivenum.IsPrimary = false;
            _colVendornarchivenum.IsIdentity = false;
            _colVendornarchivenum.MaxNumKey = 0;
            ColumnDefinition _colNotviewable = new ColumnDefinition("notviewable", DataType.Integer);
            _colNotviewable.Property = "_notviewable";
            _colNotviewable.IsPrimary = false;
            _colNotviewable.IsIdentity = false;
            _colNotviewable.MaxNumKey = 0;
            ColumnDefinition _colFlags = new ColumnDefinition("flags", DataType.Integer);
            _colFlags.Property = "_flags";
            _colFlags.IsPrimary = false;
            _colFlags.IsIdentity = false;
            _colFlags.MaxNumKey = 0;
            // viewtemplate1 is unique over viewtemplatenum only.
            IndexDefinition _index = new IndexDefinition("viewtemplate1", new ColumnDefinition[] {
            _colViewtemplatenum}, DbSpace.Index);
            _index.IsUnique = true;
            // Column order matches Columns.All and the map delegate.
            return new TableDefinition("viewtemplate", new ColumnDefinition[] {
            _colViewtemplatenum,
            _colDescription,
            _colVendornarchivenum,
            _colNotviewable,
            _colFlags}, new IndexDefinition[] {
                _index},
          DbSpace.Index, typeof(viewtemplate), "dranerel");
        }
        public viewtemplate()
            : base()
        {
        }
        /// <summary>
        /// Table and column name container.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Handles resolve by name against _tableDef; All collects the five in table order.
            /// </summary>
            public static readonly IntegerColumn VIEWTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("viewtemplatenum", _tableDef);
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            public static readonly IntegerColumn VENDORNARCHIVENUM = DatabaseColumn.Create<IntegerColumn>("vendornarchivenum", _tableDef);
            public static readonly IntegerColumn NOTVIEWABLE = DatabaseColumn.Create<IntegerColumn>("notviewable", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All columns from the viewtemplate table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { VIEWTEMPLATENUM, DESCRIPTION, VENDORNARCHIVENUM, NOTVIEWABLE, FLAGS });
        }
        /// <summary>
        /// Column name container.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Literal column names, kept in step with initTableDef by hand.
            /// </summary>
            public const string VIEWTEMPLATENUM = "viewtemplatenum";
            public const string DESCRIPTION = "description";
            public const string VENDORNARCHIVENUM = "vendornarchivenum";
            public const string NOTVIEWABLE = "notviewable";
            public const string FLAGS = "flags";
        }
    }
}
