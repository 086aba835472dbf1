/*
 * Maps one row of the parsefiledescext table onto a serializable data object: parsefilenum is the
 * key, and five more integer columns follow it. initTableDef builds one static table definition.
 * The typed Columns handles are created from it, and GetTableDefinition hands it to the base
 * class. Values move between row and object through the map delegate that InitializeColumns
 * registers, which works on the private fields by reference. The public properties send every
 * change through the base setFieldIfDifferent helper. Each column name is written out as a literal
 * in several places, and every copy must stay the same.
 */
using System;

namespace FenteLor
{
	[System.Serializable]
	public sealed class parsefiledescext : Meldanix.Data.DataObject
	{
		#region members
		private long _parsefilenum;
		private long _preproccancel;
		private long _preproccancelop;
		private long _processingflag;
		private long _textencoding;
		private long _hl7inputgroupnum;

		#endregion

		#region Table / Columns definitions

		/// <summary>
		/// Columns reads this field, and touching any Columns member first runs this class's static
		/// initializer, so the definition exists before any column handle is created.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() => _tableDef;

		/// <summary>
		/// Each handle's name string must equal a ColumnDefinition name in initTableDef; for
		/// example, "textencoding" here pairs with col_4 there.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn PARSEFILENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parsefilenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PREPROCCANCEL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("preproccancel", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PREPROCCANCELOP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("preproccancelop", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PROCESSINGFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("processingflag", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TEXTENCODING = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("textencoding", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn HL7INPUTGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("hl7inputgroupnum", _tableDef);

			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
				PARSEFILENUM,
				PREPROCCANCEL,
				PREPROCCANCELOP,
				PROCESSINGFLAG,
				TEXTENCODING,
				HL7INPUTGROUPNUM
			);
		}

		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string PREPROCCANCEL = "preproccancel";
			public const string PREPROCCANCELOP = "preproccancelop";
			public const string PROCESSINGFLAG = "processingflag";
			public const string TEXTENCODING = "textencoding";
			public const string HL7INPUTGROUPNUM = "hl7inputgroupnum";
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Each setter passes its backing field by reference, the new value and a name to the base
		/// helper instead of assigning directly; that name must match the column the field belongs
		/// to.
		/// </summary>
		public long parsefilenum { get => _parsefilenum; set => setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum"); }
		public long preproccancel { get => _preproccancel; set => setFieldIfDifferent(ref _preproccancel, value, "preproccancel"); }
		public long preproccancelop { get => _preproccancelop; set => setFieldIfDifferent(ref _preproccancelop, value, "preproccancelop"); }
		public long processingflag { get => _processingflag; set => setFieldIfDifferent(ref _processingflag, value, "processingflag"); }
		public long textencoding { get => _textencoding; set => setFieldIfDifferent(ref _textencoding, value, "textencoding"); }
		public long hl7inputgroupnum { get => _hl7inputgroupnum; set => setFieldIfDifferent(ref _hl7inputgroupnum, value, "hl7inputgroupnum"); }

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
					_tableName = nameof(parsefiledescext);
				}

				return _tableName;
			}
		}

		#endregion

		#region ADO.NET Table Methods

		/// <summary>
		/// Registers a delegate instead of mapping at once. When it runs, it passes each private
		/// field by reference with its column, so the mapper reaches the fields directly and not
		/// through the property setters. The order matches Columns.All and the column definitions.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn/*<long>*/(ref _parsefilenum, Columns.PARSEFILENUM);
				objectMapper.MapColumn/*<long>*/(ref _preproccancel, Columns.PREPROCCANCEL);
				objectMapper.MapColumn/*<long>*/(ref _preproccancelop, Columns.PREPROCCANCELOP);
				objectMapper.MapColumn/*<long>*/(ref _processingflag, Columns.PROCESSINGFLAG);
				objectMapper.MapColumn/*<long>*/(ref _textencoding, Columns.TEXTENCODING);
				objectMapper.MapColumn/*<long>*/(ref _hl7inputgroupnum, Columns.HL7INPUTGROUPNUM);
			});
		}

		#region GenerateKeys and SetMaxnumKey;
		/// <summary>
		/// This override does no work; every column definition sets MaxNumKey 0 and IsIdentity
		/// false.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration => false;
		#endregion

		/// <summary>
		/// Declares six Integer columns, with parsefilenum as the only primary one, plus the unique
		/// index parsefiledescext1 over that column, all in DbSpace.System and tied to this type.
		/// Each Property string names the private field its column maps to, so renaming a field
		/// means updating that string too.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition col_0 = new Meldanix.Data.ColumnDefinition("parsefilenum", Meldanix.Data.DataType.Integer) { Property = "_parsefilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
			Meldanix.Data.ColumnDefinition col_1 = new Meldanix.Data.ColumnDefinition("preproccancel", Meldanix.Data.DataType.Integer) { Property = "_preproccancel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			Meldanix.Data.ColumnDefinition col_2 = new Meldanix.Data.ColumnDefinition("preproccancelop", Meldanix.Data.DataType.Integer) { Property = "_preproccancelop", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			Meldanix.Data.ColumnDefinition col_3 = new Meldanix.Data.ColumnDefinition("processingflag", Meldanix.Data.DataType.Integer) { Property = "_processingflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			Meldanix.Data.ColumnDefinition col_4 = new Meldanix.Data.ColumnDefinition("textencoding", Meldanix.Data.DataType.Integer) { Property = "_textencoding", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			Meldanix.Data.ColumnDefinition col_5 = new Meldanix.Data.ColumnDefinition("hl7inputgroupnum", Meldanix.Data.DataType.Integer) { Property = "_hl7inputgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

			return new Meldanix.Data.TableDefinition("parsefiledescext", new Meldanix.Data.ColumnDefinition[] { col_0, col_1, col_2, col_3, col_4, col_5 },
			new Meldanix.Data.IndexDefinition[] {new Meldanix.Data.IndexDefinition("parsefiledescext1", new Meldanix.Data.ColumnDefinition[]{col_0}, Meldanix.Data.DbSpace.System){IsUnique = true}}, Meldanix.Data.DbSpace.System, typeof(parsefiledescext), "dranerel");
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Instantiate a new parsefiledescext instance
		/// </summary>
		public parsefiledescext()
		{
		}

		#endregion
	}
}
