/*
 * Maps rows of the secondarylic table, which has four columns, onto a serializable DataObject. It
 * follows the same pattern as the other table classes: initTableDef builds a static schema,
 * Columns looks up typed columns by name, and InitializeColumns binds the fields by ref. Unlike
 * those tables, it defines no primary key, no index and no key generation.
 */
using System;
using Meldanix.Data;

#pragma warning disable 108

namespace FenteLor
{
	[Serializable()]
	public sealed class secondarylic : DataObject
	{
		#region Properties
		/// <summary>
		/// No column of this table is marked primary in initTableDef, so an object of this class
		/// carries no identifying key of its own.
		/// </summary>
		private string _liccertificate = Common.Default.ONBASE_DEFAULT_STRING;

		private long _licensetype = 0L;

		/// <summary>
		/// The expiration is held as a string rather than a date, in a 25-character Char column.
		/// </summary>
		private string _expirationdate = Common.Default.ONBASE_DEFAULT_STRING;

		private long _flags = 0L;

		public string liccertificate
		{
			get
			{
				return _liccertificate;
			}
			set
			{
				setFieldIfDifferent(ref _liccertificate, value, "liccertificate");
			}
		}

		public long licensetype
		{
			get
			{
				return _licensetype;
			}
			set
			{
				setFieldIfDifferent(ref _licensetype, value, "licensetype");
			}
		}

		public string expirationdate
		{
			get
			{
				return _expirationdate;
			}
			set
			{
				setFieldIfDifferent(ref _expirationdate, value, "expirationdate");
			}
		}

		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		#endregion

		#region TableDefinition Accessors

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			/// <summary>
			/// LICCERTIFICATE is the only VarcharColumn in these three classes, and its type must
			/// agree with the Varchar definition in initTableDef.
			/// </summary>
			public static readonly VarcharColumn LICCERTIFICATE
				= DatabaseColumn.Create<VarcharColumn>("liccertificate", _tableDef);

			public static readonly IntegerColumn LICENSETYPE
				= DatabaseColumn.Create<IntegerColumn>("licensetype", _tableDef);

			public static readonly CharColumn EXPIRATIONDATE
				= DatabaseColumn.Create<CharColumn>("expirationdate", _tableDef);

			public static readonly IntegerColumn FLAGS
				= DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All lists the four columns in definition order.
			/// </summary>
			public static readonly AllColumns All
				= DatabaseColumn.Create(new DatabaseColumn[] {
					LICCERTIFICATE, LICENSETYPE, EXPIRATIONDATE, FLAGS });
		}

		public static class ColumnNames
		{
			public const string LICCERTIFICATE = "liccertificate";

			public const string LICENSETYPE = "licensetype";

			public const string EXPIRATIONDATE = "expirationdate";

			public const string FLAGS = "flags";
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(secondarylic).Name;
				}
				return _tableName;
			}
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper gets each of the four fields by ref, in the same order as the column
			// array.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _liccertificate, Columns.LICCERTIFICATE);
				objectMapper.MapColumn(ref _licensetype, Columns.LICENSETYPE);
				objectMapper.MapColumn(ref _expirationdate, Columns.EXPIRATIONDATE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// The body is empty, since no column of this table is a key to fill.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[4];

			// The certificate text is declared as Varchar with a length of 64000, far wider than
			// any of the Char columns.
			columns[0]
				= new ColumnDefinition("liccertificate",
				                       DataType.Varchar,
				                       (long)64000);
			columns[0].Property = "_liccertificate";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("licensetype", DataType.Integer);
			columns[1].Property = "_licensetype";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("expirationdate", DataType.Char, (long)25);
			columns[2].Property = "_expirationdate";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("flags", DataType.Integer);
			columns[3].Property = "_flags";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			// This is a zero-length array, so the table is defined with no indexes at all.
			IndexDefinition[] indexes = new IndexDefinition[0];


			// The four columns and the empty index array go into a TableDefinition that is tied to
			// typeof(secondarylic) and placed in DbSpace.System.
			TableDefinition toReturn
				= new TableDefinition("secondarylic", columns, indexes, DbSpace.System, typeof(secondarylic), "dranerel");

			return toReturn;
		}
		#endregion
	}
}
