/*
 * Maps one row of the parsefiledescextdip table onto a serializable data object: three integer
 * columns keyed by parsefilenum. The static definition from initTableDef backs both the Columns
 * handles and GetTableDefinition. InitializeColumns registers a delegate that binds the private
 * fields by reference, and the property setters send changes through the base setFieldIfDifferent
 * helper.
 */
using System;

namespace FenteLor
{
	[System.Serializable]
	public sealed class parsefiledescextdip : Meldanix.Data.DataObject
	{
		#region members
		private long _parsefilenum;
		private long _processingflag;
		private long _skiplines;

		#endregion

		#region Table / Columns definitions

		/// <summary>
		/// Touching Columns runs this class's static initializer first, so this definition is built
		/// before the column handles that read it.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() => _tableDef;

		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn PARSEFILENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parsefilenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PROCESSINGFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("processingflag", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SKIPLINES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("skiplines", _tableDef);

			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
				PARSEFILENUM,
				PROCESSINGFLAG,
				SKIPLINES
			);
		}

		/// <summary>
		/// Literal copies of the column names; they must match Columns, the setter name arguments
		/// and the ColumnDefinition names in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string PROCESSINGFLAG = "processingflag";
			public const string SKIPLINES = "skiplines";
		}

		#endregion

		#region Public Properties
		public long parsefilenum { get => _parsefilenum; set => setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum"); }
		public long processingflag { get => _processingflag; set => setFieldIfDifferent(ref _processingflag, value, "processingflag"); }
		public long skiplines { get => _skiplines; set => setFieldIfDifferent(ref _skiplines, value, "skiplines"); }

		#endregion

		#region Public constants
		static string _tableName;
		/// <summary>
		/// The table name associated with this type.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// nameof yields "parsefiledescextdip", the same string initTableDef passes as
					// the table name.
					_tableName = nameof(parsefiledescextdip);
				}

				return _tableName;
			}
		}

		#endregion

		#region ADO.NET Table Methods

		/// <summary>
		/// Fields are passed in the same order as Columns.All and the column definitions:
		/// parsefilenum, processingflag, skiplines.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn/*<long>*/(ref _parsefilenum, Columns.PARSEFILENUM);
				objectMapper.MapColumn/*<long>*/(ref _processingflag, Columns.PROCESSINGFLAG);
				objectMapper.MapColumn/*<long>*/(ref _skiplines, Columns.SKIPLINES);
			});
		}

		#region GenerateKeys and SetMaxnumKey;
		/// <summary>
		/// No work here; no column definition sets a MaxNumKey other than 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration => false;
		#endregion

		/// <summary>
		/// Only parsefilenum is primary. The single index, parsefiledescextdip1, covers that column
		/// and is built without setting IsUnique, so it takes the library's default. No column is
		/// an identity column.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition col_0 = new Meldanix.Data.ColumnDefinition("parsefilenum", Meldanix.Data.DataType.Integer) { Property = "_parsefilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
			Meldanix.Data.ColumnDefinition col_1 = new Meldanix.Data.ColumnDefinition("processingflag", Meldanix.Data.DataType.Integer) { Property = "_processingflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			Meldanix.Data.ColumnDefinition col_2 = new Meldanix.Data.ColumnDefinition("skiplines", Meldanix.Data.DataType.Integer) { Property = "_skiplines", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

			return new Meldanix.Data.TableDefinition("parsefiledescextdip", new Meldanix.Data.ColumnDefinition[] { col_0, col_1, col_2 },
			new Meldanix.Data.IndexDefinition[] {new Meldanix.Data.IndexDefinition("parsefiledescextdip1", new Meldanix.Data.ColumnDefinition[]{col_0}, Meldanix.Data.DbSpace.System)}, Meldanix.Data.DbSpace.System, typeof(parsefiledescextdip), "dranerel");
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Instantiate a new parsefiledescextdip instance
		/// </summary>
		public parsefiledescextdip()
		{
		}

		#endregion
	}
}
