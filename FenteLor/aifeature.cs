/*
 * Maps one row of the aifeature table onto a serializable DataObject with ten columns: a numeric
 * key, six more numeric columns, two fixed-width character columns and one long varchar.
 * initTableDef builds the table definition once into the static _tableDef. The Columns class
 * creates typed column handles against that definition. InitializeColumns then binds each private
 * field to its handle, and the properties pass every write through setFieldIfDifferent.
 * SetMaxnumKey fills the primary key from a legacy counter only while it is still 0.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// The instance state declared here is the ten private fields, since the table definition and
    /// the name cache are both static.
    /// </summary>
    [Serializable]
    public sealed class aifeature : DataObject
    {
        /// <summary>
        /// String fields start at the shared default rather than null, so an unloaded record
        /// already holds a value for these columns.
        /// </summary>
        private string _featurename = Default.ONBASE_DEFAULT_STRING;
        private string _featureword = Default.ONBASE_DEFAULT_STRING;
        private string _discretevalues = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Reading _tableDef here triggers aifeature's static initializer, so initTableDef has
        /// already built the definition before any handle is created. Each name string repeats the
        /// one given to its ColumnDefinition.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The handle type follows the column's DataType: Integer columns get IntegerColumn,
            /// Char columns get CharColumn, and discretevalues, a Varchar, gets VarcharColumn.
            /// </summary>
            public static readonly IntegerColumn AIFEATURENUM = DatabaseColumn.Create<IntegerColumn>("aifeaturenum", _tableDef);
            public static readonly IntegerColumn FEATURETYPE = DatabaseColumn.Create<IntegerColumn>("featuretype", _tableDef);
            public static readonly CharColumn FEATURENAME = DatabaseColumn.Create<CharColumn>("featurename", _tableDef);
            public static readonly IntegerColumn FEATUREWEIGHT = DatabaseColumn.Create<IntegerColumn>("featureweight", _tableDef);
            public static readonly IntegerColumn FEATURELEVEL = DatabaseColumn.Create<IntegerColumn>("featurelevel", _tableDef);
            public static readonly IntegerColumn FEATUREPYRAMID = DatabaseColumn.Create<IntegerColumn>("featurepyramid", _tableDef);
            public static readonly IntegerColumn FEATURESECTION = DatabaseColumn.Create<IntegerColumn>("featuresection", _tableDef);
            public static readonly CharColumn FEATUREWORD = DatabaseColumn.Create<CharColumn>("featureword", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly VarcharColumn DISCRETEVALUES = DatabaseColumn.Create<VarcharColumn>("discretevalues", _tableDef);


            /// <summary>
            /// All lists every column in table order, matching the order of the definitions in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                {
                    AIFEATURENUM,
                    FEATURETYPE,
                    FEATURENAME,
                    FEATUREWEIGHT,
                    FEATURELEVEL,
                    FEATUREPYRAMID,
                    FEATURESECTION,
                    FEATUREWORD,
                    KEYTYPENUM,
                    DISCRETEVALUES
                });
        }

        /// <summary>
        /// These are plain string constants for the same ten names, usable wherever a compile-time
        /// constant is required. Nothing links them to Columns or initTableDef, so a rename must be
        /// made in all three places.
        /// </summary>
        public static class ColumnNames
        {
        			public const string AIFEATURENUM = "aifeaturenum";
			public const string FEATURETYPE = "featuretype";
			public const string FEATURENAME = "featurename";
			public const string FEATUREWEIGHT = "featureweight";
			public const string FEATURELEVEL = "featurelevel";
			public const string FEATUREPYRAMID = "featurepyramid";
			public const string FEATURESECTION = "featuresection";
			public const string FEATUREWORD = "featureword";
			public const string KEYTYPENUM = "keytypenum";
			public const string DISCRETEVALUES = "discretevalues";

}

        /// <summary>
        /// Built once when the type is first initialized and shared by every instance;
        /// GetTableDefinition hands out this same object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        /// <summary>
        /// Nothing to set: the string fields already hold the default and the seven long fields
        /// start at 0, which SetMaxnumKey treats as having no key yet.
        /// </summary>
        public aifeature()
        {
            return;
        }


        static string _tableName;

        /// <summary>
        /// If two threads race here, both store the same string. The result is "aifeature", which
        /// equals the table name passed in initTableDef only because the class and the table share
        /// a name.
        /// </summary>
        public static string TableName
        {
            get {
                // The name comes from the type name, so renaming the class renames the table this
                // returns.
                if (_tableName == null)
                    _tableName = typeof(aifeature).Name;
                return _tableName;
            }
        }






                    	/// <summary>
                    	/// Every property below has the same shape: the getter returns the backing
                    	/// field, and the setter hands the field by reference, the new value and
                    	/// the property's own name to setFieldIfDifferent.
                    	/// </summary>
                    	public long aifeaturenum
		{
			get
			{
				return _aifeaturenum;
			}

			set
			{
				setFieldIfDifferent(ref _aifeaturenum, value, nameof(aifeaturenum));
			}
		}
		/// <summary>
		/// The long properties back columns declared DataType.Integer in initTableDef.
		/// </summary>
		public long featuretype
		{
			get
			{
				return _featuretype;
			}

			set
			{
				setFieldIfDifferent(ref _featuretype, value, nameof(featuretype));
			}
		}
		/// <summary>
		/// The column is Char of length 255; the setter itself neither trims nor checks length.
		/// </summary>
		public string featurename
		{
			get
			{
				return _featurename;
			}

			set
			{
				setFieldIfDifferent(ref _featurename, value, nameof(featurename));
			}
		}
		public long featureweight
		{
			get
			{
				return _featureweight;
			}

			set
			{
				setFieldIfDifferent(ref _featureweight, value, nameof(featureweight));
			}
		}
		public long featurelevel
		{
			get
			{
				return _featurelevel;
			}

			set
			{
				setFieldIfDifferent(ref _featurelevel, value, nameof(featurelevel));
			}
		}
		public long featurepyramid
		{
			get
			{
				return _featurepyramid;
			}

			set
			{
				setFieldIfDifferent(ref _featurepyramid, value, nameof(featurepyramid));
			}
		}
		public long featuresection
		{
			get
			{
				return _featuresection;
			}

			set
			{
				setFieldIfDifferent(ref _featuresection, value, nameof(featuresection));
			}
		}
		public string featureword
		{
			get
			{
				return _featureword;
			}

			set
			{
				setFieldIfDifferent(ref _featureword, value, nameof(featureword));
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
		/// Backs the Varchar column of length 64000, the only variable-length text column in this
		/// table.
		/// </summary>
		public string discretevalues
		{
			get
			{
				return _discretevalues;
			}

			set
			{
				setFieldIfDifferent(ref _discretevalues, value, nameof(discretevalues));
			}
		}


        /// <summary>
        /// These seven fields have no initializer, so each starts at 0.
        /// </summary>
        private long _aifeaturenum;
        private long _featuretype;
        private long _featureweight;
        private long _featurelevel;
        private long _featurepyramid;
        private long _featuresection;
        private long _keytypenum;

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is paired with its column here, so a new column needs a field, a Columns
			// entry, a ColumnNames constant and a line in this map to match.
			builder.SetMapAction(objectMapper =>
			{
											// Fields go by reference, so any value the mapper
											// writes lands directly in the field without passing
											// through setFieldIfDifferent.
											objectMapper.MapColumn(ref _aifeaturenum, Columns.AIFEATURENUM);
								objectMapper.MapColumn(ref _featuretype, Columns.FEATURETYPE);
								objectMapper.MapColumn(ref _featurename, Columns.FEATURENAME);
								objectMapper.MapColumn(ref _featureweight, Columns.FEATUREWEIGHT);
								objectMapper.MapColumn(ref _featurelevel, Columns.FEATURELEVEL);
								objectMapper.MapColumn(ref _featurepyramid, Columns.FEATUREPYRAMID);
								objectMapper.MapColumn(ref _featuresection, Columns.FEATURESECTION);
								objectMapper.MapColumn(ref _featureword, Columns.FEATUREWORD);
								objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
								objectMapper.MapColumn(ref _discretevalues, Columns.DISCRETEVALUES);
			});
		}

		/// <summary>
		/// A key is drawn only while aifeaturenum is still 0; a row that already has a key keeps
		/// it, so calling this again never renumbers the row.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
            						// The assignment uses the property, so the new key goes
            						// through setFieldIfDifferent like any other edit. Only 0 is
            						// tested, so a negative value also counts as already set.
            						if (aifeaturenum == 0)
			{
				// The key comes from the legacy counter for LegacyKeys.AIFeatureNum in the named
				// data source, not from a database identity column, since IsIdentity is false.
				aifeaturenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AIFeatureNum);
			}

		}

        /// <summary>
        /// Returning false leaves key generation to SetMaxnumKey and the standard path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Called by the static field initializer. Each call returns a new TableDefinition, so only
        /// the copy held in _tableDef is shared.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Order matters here: the index picks its column by position, and Columns.All lists
            // the handles in this same order. Only aifeaturenum is primary, no column is an
            // identity, and MaxNumKey is 0 on every column except the key.
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("aifeaturenum", DataType.Integer) { Property = "_aifeaturenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 580 },
                new ColumnDefinition("featuretype", DataType.Integer) { Property = "_featuretype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("featurename", DataType.Char, 255) { Property = "_featurename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("featureweight", DataType.Integer) { Property = "_featureweight", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("featurelevel", DataType.Integer) { Property = "_featurelevel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("featurepyramid", DataType.Integer) { Property = "_featurepyramid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("featuresection", DataType.Integer) { Property = "_featuresection", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("featureword", DataType.Char, 255) { Property = "_featureword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("discretevalues", DataType.Varchar, 64000) { Property = "_discretevalues", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // The unique index on aifeaturenum alone means two features with the same number fail
            // on insert.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("aifeature1", new[] { columns[0] }, DbSpace.Default) { IsUnique = true }
            };

            // The table goes in the default space with its single unique index, and the type
            // argument ties the definition back to aifeature.
            return new TableDefinition("aifeature", columns, indexes, DbSpace.Default, typeof(aifeature), "dranerel");
        }
    }
}
