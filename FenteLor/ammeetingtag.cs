/*
 * Maps one row of the ammeetingtag table, a key plus name and format strings, onto an object whose
 * properties read the backing fields and write through setFieldIfDifferent. The shared static
 * definition from initTableDef gives the key a unique index, and InitializeColumns binds the three
 * fields by reference to their Columns entries. SetMaxnumKey assigns a generated key only while
 * ammtgtagnum is zero.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
	#region ammeetingtag
	/// <summary>
	/// A class representing a row in the ammeetingtag database table.
	/// </summary>
	[Serializable]
	public sealed class ammeetingtag : DataObject
	{
		/// <summary>
		/// Holds 0 until a key is set or mapped; SetMaxnumKey treats zero as meaning no key.
		/// </summary>
		private long _ammtgtagnum;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Property and field definitions

		/// <summary>Initialize this instance.</summary>
		public ammeetingtag()
		{
		}

		public long ammtgtagnum
		{
			get
			{
				return _ammtgtagnum;
			}
			set
			{
				// The literal equals ColumnNames.AMMTGTAGNUM; keep the two in step when renaming.
				setFieldIfDifferent(ref _ammtgtagnum, value, "ammtgtagnum");
			}
		}
		public string ammtgtagname
		{
			get
			{
				return _ammtgtagname;
			}
			set
			{
				setFieldIfDifferent(ref _ammtgtagname, value, "ammtgtagname");
			}
		}
		public string ammtgtagformat
		{
			get
			{
				return _ammtgtagformat;
			}
			set
			{
				setFieldIfDifferent(ref _ammtgtagformat, value, "ammtgtagformat");
			}
		}
		#endregion // Property and field definitions
		#region Default values

		/// <summary>
		/// Both strings start at Common.Default.ONBASE_DEFAULT_STRING rather than null.
		/// </summary>
		private string _ammtgtagname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _ammtgtagformat = Common.Default.ONBASE_DEFAULT_STRING;

		#endregion // Default values
		
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					// Caches "ammeetingtag", the same text initTableDef uses as the table name.
					_tableName = typeof(ammeetingtag).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _ammtgtagnum, Columns.AMMTGTAGNUM);
				objectMapper.MapColumn(ref _ammtgtagname, Columns.AMMTGTAGNAME);
				objectMapper.MapColumn(ref _ammtgtagformat, Columns.AMMTGTAGFORMAT);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A nonzero key is left as it is, so repeated calls do not draw new keys.
			if (ammtgtagnum == 0)
			{
				ammtgtagnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMMtgTagNum);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

	#region Static column names

		public static class Columns
		{
			public static readonly IntegerColumn AMMTGTAGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AMMTGTAGNUM, _tableDef);
			public static readonly CharColumn AMMTGTAGNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.AMMTGTAGNAME, _tableDef);
			public static readonly CharColumn AMMTGTAGFORMAT = DatabaseColumn.Create<CharColumn>(ColumnNames.AMMTGTAGFORMAT, _tableDef);
			/// <summary>
			/// All lists the three columns in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMMTGTAGNUM, AMMTGTAGNAME, AMMTGTAGFORMAT });
		}
		#endregion // Static column names

		#region Column name constants
		public static class ColumnNames
		{
					public const string AMMTGTAGNUM = "ammtgtagnum";
		public const string AMMTGTAGNAME = "ammtgtagname";
		public const string AMMTGTAGFORMAT = "ammtgtagformat";

		}

				#endregion // Column name constants

		#region Definition Code

		internal static TableDefinition initTableDef()
		{
			// Name is limited to 30 characters and format to 255; the key is the only primary
			// column and the only one with a nonzero MaxNumKey.
			ColumnDefinition[] cols = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.AMMTGTAGNUM, DataType.Integer) { Property = "_ammtgtagnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 839 },
				new ColumnDefinition(ColumnNames.AMMTGTAGNAME, DataType.Char, (long)30) { Property = "_ammtgtagname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMMTGTAGFORMAT, DataType.Char, (long)255) { Property = "_ammtgtagformat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// The unique index sits on cols[0], the key, so the key must remain first in the
			// column array.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("ammeetingtag1", new ColumnDefinition[] { cols[0] }, DbSpace.AMMTG) { IsUnique = true },
			};

			// Unlike the other two tables here, both the index and the table are placed in
			// DbSpace.AMMTG rather than DbSpace.Index.
			return new TableDefinition("ammeetingtag", cols, indexes, DbSpace.AMMTG, typeof(ammeetingtag), "dranerel");
		}
		#endregion // Definition Code
	}
	#endregion // ammeetingtag
}
