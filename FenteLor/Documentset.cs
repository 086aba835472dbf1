/*
 * Maps a row of the documentset table, four integer columns keyed by documentsetnum, to an object.
 * initTableDef builds the static definition during type initialization, the Columns descriptors
 * are created from it, and InitializeColumns binds the private fields by reference to those
 * descriptors. SetMaxnumKey fills documentsetnum from KeyGenerator while it is still 0, using the
 * data source name the caller passes in.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{

	[Serializable()]
	public sealed class documentset : Meldanix.Data.DataObject
	{

		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{

			/// <summary>
			/// Columns initializes after the outer type, because these initializers read _tableDef,
			/// so the definition is ready before Create runs.
			/// </summary>
			public static readonly IntegerColumn DOCUMENTSETNUM = DatabaseColumn.Create<IntegerColumn>("documentsetnum", _tableDef);

			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);

			public static readonly IntegerColumn STATUSSTEPNUM = DatabaseColumn.Create<IntegerColumn>("statusstepnum", _tableDef);

			public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(DOCUMENTSETNUM, BATCHNUM, STATUSSTEPNUM, QUEUENUM);

		}

		public static class ColumnNames
		{

			public const string DOCUMENTSETNUM = "documentsetnum";

			public const string BATCHNUM = "batchnum";

			public const string STATUSSTEPNUM = "statusstepnum";

			public const string QUEUENUM = "queuenum";

		}

		// Fields
		private long _documentsetnum = 0;

		private long _batchnum = 0;

		private long _statusstepnum = 0;

		private long _queuenum = 0;

		private static string _tableName;

		/// <summary>
		/// Gets the table definition for this DataObject
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		// Class Properties
		public long documentsetnum
		{
			get
			{
				return _documentsetnum;
			}
			set
			{
				// Setters hand the field, the new value and the column name to setFieldIfDifferent
				// instead of assigning directly. SetMaxnumKey also writes its key through this
				// setter.
				setFieldIfDifferent(ref _documentsetnum, value, "documentsetnum");
			}
		}

		public long batchnum
		{
			get
			{
				return _batchnum;
			}
			set
			{
				setFieldIfDifferent(ref _batchnum, value, "batchnum");
			}
		}

		public long statusstepnum
		{
			get
			{
				return _statusstepnum;
			}
			set
			{
				setFieldIfDifferent(ref _statusstepnum, value, "statusstepnum");
			}
		}

		public long queuenum
		{
			get
			{
				return _queuenum;
			}
			set
			{
				setFieldIfDifferent(ref _queuenum, value, "queuenum");
			}
		}

		// Class-Level Methods

		/// <summary>
		/// Gets the default table name of this DataObject.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The cached value is the class name, "documentset", the same string
					// initTableDef uses as the table name.
					_tableName = typeof(documentset).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				// Binding order matches Columns.All and the definition array, so a new column has
				// to be added to each place.
				objectMapper.MapColumn(ref _documentsetnum, documentset.Columns.DOCUMENTSETNUM);
				objectMapper.MapColumn(ref _batchnum, documentset.Columns.BATCHNUM);
				objectMapper.MapColumn(ref _statusstepnum, documentset.Columns.STATUSSTEPNUM);
				objectMapper.MapColumn(ref _queuenum, documentset.Columns.QUEUENUM);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero marks a key not yet assigned. A new object, whose field starts at 0, gets a
			// generated key, while one already holding, say, 42 keeps 42.
			if (documentsetnum == 0)
			{
				// GenerateLegacyKey is called with the caller's dataSourceName and
				// LegacyKeys.DocumentSetNum. A second call on the same object skips generation
				// unless the first call returned 0.
				documentsetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocumentSetNum);
			}
		}

		// Class-Level Methods

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] tmpvar0 = new ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("documentsetnum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("statusstepnum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("queuenum", Meldanix.Data.DataType.Int32)};
			tmpvar0[0].Property = "_documentsetnum";
			tmpvar0[0].IsPrimary = true;
			tmpvar0[0].IsIdentity = false;
			// documentsetnum is the only primary column and the only one with a nonzero MaxNumKey.
			// The other three columns are plain data.
			tmpvar0[0].MaxNumKey = 1151L;
			tmpvar0[1].Property = "_batchnum";
			tmpvar0[1].IsPrimary = false;
			tmpvar0[1].IsIdentity = false;
			tmpvar0[1].MaxNumKey = 0L;
			tmpvar0[2].Property = "_statusstepnum";
			tmpvar0[2].IsPrimary = false;
			tmpvar0[2].IsIdentity = false;
			tmpvar0[2].MaxNumKey = 0L;
			tmpvar0[3].Property = "_queuenum";
			tmpvar0[3].IsPrimary = false;
			tmpvar0[3].IsIdentity = false;
			tmpvar0[3].MaxNumKey = 0L;
			// documentset1 is built on documentsetnum and flagged unique on the next line. Both
			// the index and the table use DbSpace.Data rather than DbSpace.Index.
			IndexDefinition[] indexesvar0 = new IndexDefinition[]{new Meldanix.Data.IndexDefinition("documentset1", new Meldanix.Data.ColumnDefinition[]{tmpvar0[0]}, Meldanix.Data.DbSpace.Data)};
			indexesvar0[0].IsUnique = true;
			return new Meldanix.Data.TableDefinition("documentset", tmpvar0, indexesvar0, Meldanix.Data.DbSpace.Data, typeof(documentset), "dranerel");
		}

	}
}
