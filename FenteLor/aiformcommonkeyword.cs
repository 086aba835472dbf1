/*
 * Maps one row of the aiformcommonkeyword table onto a serializable DataObject with five columns:
 * four numeric columns and one fixed-width character column. It follows the same arrangement as
 * aifeature: initTableDef builds the static definition, Columns creates typed handles against it,
 * InitializeColumns binds the fields, and the properties send writes through setFieldIfDifferent.
 * Unlike aifeature, it declares no primary key and generates no key, so a row's identity rests
 * entirely on values the caller supplies.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// The instance state declared here is five private fields: keyvaluechar starts at the shared
    /// default string and the four long fields start at 0.
    /// </summary>
    [Serializable]
    public sealed class aiformcommonkeyword : DataObject
    {
        private string _keyvaluechar = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Creating these handles reads _tableDef, which forces the outer static initializer, and
        /// with it initTableDef, to run first.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn AIFORMNUM = DatabaseColumn.Create<IntegerColumn>("aiformnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
            public static readonly IntegerColumn KEYWEIGHT = DatabaseColumn.Create<IntegerColumn>("keyweight", _tableDef);
            public static readonly IntegerColumn KEYDISABLED = DatabaseColumn.Create<IntegerColumn>("keydisabled", _tableDef);


            /// <summary>
            /// All lists the five handles in the same order as the definitions in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                {
                    AIFORMNUM,
                    KEYTYPENUM,
                    KEYVALUECHAR,
                    KEYWEIGHT,
                    KEYDISABLED
                });
        }

        /// <summary>
        /// Constant copies of the five names, which must be kept in step with Columns and
        /// initTableDef by hand.
        /// </summary>
        public static class ColumnNames
        {
        			public const string AIFORMNUM = "aiformnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string KEYVALUECHAR = "keyvaluechar";
			public const string KEYWEIGHT = "keyweight";
			public const string KEYDISABLED = "keydisabled";

}

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public aiformcommonkeyword()
        {
            return;
        }


        static string _tableName;

        /// <summary>
        /// Lazily caches the type name, "aiformcommonkeyword", which matches the table name given
        /// in initTableDef.
        /// </summary>
        public static string TableName
        {
            get {
                if (_tableName == null)
                    _tableName = typeof(aiformcommonkeyword).Name;
                return _tableName;
            }
        }






                    	/// <summary>
                    	/// Each property returns its field and sends writes to setFieldIfDifferent
                    	/// along with the property's name.
                    	/// </summary>
                    	public long aiformnum
		{
			get
			{
				return _aiformnum;
			}

			set
			{
				setFieldIfDifferent(ref _aiformnum, value, nameof(aiformnum));
			}
		}
		public long keytypenum
		{
			get
			{
				return _keytypenum;
			}

			set
			{
				setFieldIfDifferent(ref _keytypenum, value, nameof(keytypenum));
			}
		}
		/// <summary>
		/// Declared Char of length 250, five characters shorter than the character columns of
		/// aifeature.
		/// </summary>
		public string keyvaluechar
		{
			get
			{
				return _keyvaluechar;
			}

			set
			{
				setFieldIfDifferent(ref _keyvaluechar, value, nameof(keyvaluechar));
			}
		}
		public long keyweight
		{
			get
			{
				return _keyweight;
			}

			set
			{
				setFieldIfDifferent(ref _keyweight, value, nameof(keyweight));
			}
		}
		public long keydisabled
		{
			get
			{
				return _keydisabled;
			}

			set
			{
				setFieldIfDifferent(ref _keydisabled, value, nameof(keydisabled));
			}
		}


        private long _aiformnum;
        private long _keytypenum;
        private long _keyweight;
        private long _keydisabled;

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The five fields map one to one onto the columns defined in initTableDef, in the same
			// order.
			builder.SetMapAction(objectMapper =>
			{
											// Fields go by reference, so values the mapper writes
											// land in them without passing through
											// setFieldIfDifferent.
											objectMapper.MapColumn(ref _aiformnum, Columns.AIFORMNUM);
								objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
								objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
								objectMapper.MapColumn(ref _keyweight, Columns.KEYWEIGHT);
								objectMapper.MapColumn(ref _keydisabled, Columns.KEYDISABLED);
			});
		}

		/// <summary>
		/// The body is empty, so no key is ever generated for this table; callers must set
		/// aiformnum and keytypenum themselves.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
                    }

        /// <summary>
        /// This returns false while SetMaxnumKey does nothing, so this class supplies no key of its
        /// own.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Every column has IsPrimary false, so the definition names no primary key, and every
            // column has MaxNumKey 0.
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("aiformnum", DataType.Integer) { Property = "_aiformnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keyvaluechar", DataType.Char, 250) { Property = "_keyvaluechar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keyweight", DataType.Integer) { Property = "_keyweight", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keydisabled", DataType.Integer) { Property = "_keydisabled", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // The index on aiformnum is not unique, so one form can carry many rows, and duplicate
            // rows are not rejected by it.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("aiformcommonkeyword1", new[] { columns[0] }, DbSpace.Default)
            };

            // The table goes in the default space with its one non-unique index on aiformnum.
            return new TableDefinition("aiformcommonkeyword", columns, indexes, DbSpace.Default, typeof(aiformcommonkeyword), "dranerel");
        }
    }
}
