/*
 * Maps rows of the proxysignatures table, each pairing a usernum with a proxyusernum and a
 * proxysignature string of up to 255 characters. The static definition from initTableDef supplies
 * three columns and one two-column index. The nested Columns set is built from that definition,
 * and InitializeColumns binds the private fields to those columns by reference.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class proxysignatures : DataObject
    {
        /// <summary>
        /// usernum and proxyusernum together form the proxysignatures1 index, in that order;
        /// neither is marked primary, and both start at 0.
        /// </summary>
        private long _usernum;
        private long _proxyusernum;
        private string _proxysignature = Common.Default.ONBASE_DEFAULT_STRING;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        public long proxyusernum
        {
            get { return _proxyusernum; }
            set { setFieldIfDifferent(ref _proxyusernum, value, "proxyusernum"); }
        }
        public string proxysignature
        {
            get { return _proxysignature; }
            set { setFieldIfDifferent(ref _proxysignature, value, "proxysignature"); }
        }
		/// <summary>
		/// This caches typeof(proxysignatures).Name on first read, which is the same text as the
		/// table name passed to TableDefinition.
		/// </summary>
		public static string TableName
		{
            get
			{
				if (_tableName == null)
				{
				    _tableName = typeof(proxysignatures).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// The three MapColumn calls follow colDefs order. A field left out here would have no
		/// column binding in the map action.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._proxyusernum, Columns.PROXYUSERNUM);
                objectMapper.MapColumn(ref this._proxysignature, Columns.PROXYSIGNATURE);
            });
        }
		/// <summary>
		/// This does nothing, because no column here is primary or carries a nonzero MaxNumKey, so
		/// rows get no generated key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration { get { return false; } }
				
		internal static TableDefinition initTableDef()
        {
            var colDefs = new ColumnDefinition[3];
            colDefs[0] = new ColumnDefinition("usernum", DataType.INTEGER)
            {
                 Property = ("_usernum"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[1] = new ColumnDefinition("proxyusernum", DataType.INTEGER)
            {
                 Property = ("_proxyusernum"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            // Property must stay the exact private field name, since it is matched as text.
            colDefs[2] = new ColumnDefinition("proxysignature", DataType.CHAR, 255)
            {
                 Property = ("_proxysignature"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            var idxDef = new IndexDefinition[1];
            // The index is built from array positions, with usernum leading and proxyusernum
            // second. Reordering colDefs would change the index silently.
            idxDef[0] = new IndexDefinition("proxysignatures1", new[] { colDefs[0], colDefs[1], }, DbSpace.DbSpace8);
            return new TableDefinition("proxysignatures", colDefs, idxDef, DbSpace.DbSpace8, typeof(proxysignatures), "dranerel");
        }


        /// <summary>
        /// Names here must match the ColumnDefinition names above, and All keeps their definition
        /// order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", proxysignatures._tableDef);
            public static readonly IntegerColumn PROXYUSERNUM = DatabaseColumn.Create<IntegerColumn>("proxyusernum", proxysignatures._tableDef);
            public static readonly CharColumn PROXYSIGNATURE = DatabaseColumn.Create<CharColumn>("proxysignature", proxysignatures._tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(USERNUM, PROXYUSERNUM, PROXYSIGNATURE);
        }

        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
            public const string PROXYUSERNUM = "proxyusernum";
            public const string PROXYSIGNATURE = "proxysignature";
        }
    }
}
