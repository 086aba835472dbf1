/*
 * Maps one row of the hl7message table to an object through five fields and matching properties.
 * InitializeColumns binds them to handles in Columns, and initTableDef builds the static _tableDef
 * once: no indexes, SMALL space. SetMaxnumKey fills hl7messagenum from the legacy generator's
 * HL7Message entry only while it is 0. hl7messagenum here has the same name and integer type as a
 * column in hl7eventlog.
 */
#pragma warning disable 1591

namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[System.Serializable]
	public sealed class hl7message : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Creating these handles reads _tableDef, which runs the outer class's static initializer
		/// first, so the definition is already built.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn HL7MESSAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "hl7messagenum", _tableDef );
			public static readonly Meldanix.Data.CharColumn HL7MESSAGENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "hl7messagename", _tableDef );
			public static readonly Meldanix.Data.CharColumn HL7MESSAGETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "hl7messagetype", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "itemtypenum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );

			/// <summary>
			/// The five handles in definition order; a column omitted here is missing from All.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( HL7MESSAGENUM, HL7MESSAGENAME, HL7MESSAGETYPE, ITEMTYPENUM, FLAGS ); // Select * columns
		}

		public static class ColumnNames
		{
			public const string HL7MESSAGENUM = "hl7messagenum";
			public const string HL7MESSAGENAME = "hl7messagename";
			public const string HL7MESSAGETYPE = "hl7messagetype";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string FLAGS = "flags";
		}
		#region Members

		private long _hl7messagenum;
		
		/// <summary>
		/// Both string fields start at the shared default string rather than null. The three long
		/// fields start at 0.
		/// </summary>
		private string _hl7messagename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _hl7messagetype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private long _itemtypenum;
		
		private long _flags;
		
		private static string _tableName;

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion Members
		#region Properties
		public long hl7messagenum
		{
			get
			{
				return _hl7messagenum;
			}

			set
			{
				// Each setter hands the field by reference, with its property name, to
				// setFieldIfDifferent. Write values through the properties rather than the fields.
				setFieldIfDifferent( ref _hl7messagenum, value, nameof(hl7messagenum) );
			}
		}

		public string hl7messagename
		{
			get
			{
				return _hl7messagename;
			}

			set
			{
				setFieldIfDifferent( ref _hl7messagename, value, nameof(hl7messagename) );
			}
		}

		public string hl7messagetype
		{
			get
			{
				return _hl7messagetype;
			}

			set
			{
				setFieldIfDifferent( ref _hl7messagetype, value, nameof(hl7messagetype) );
			}
		}

		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}

			set
			{
				setFieldIfDifferent( ref _itemtypenum, value, nameof(itemtypenum) );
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
				setFieldIfDifferent( ref _flags, value, nameof(flags) );
			}
		}

		/// <summary>
		/// Lazily caches the class name, which equals the table name passed to the TableDefinition
		/// for as long as the class keeps its name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null)
				{
					_tableName = typeof(hl7message).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Binds the five fields to their handles in definition order. A field missing here is
		/// never tied to its column.
		/// </summary>
		protected override void InitializeColumns( Meldanix.Data.DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _hl7messagenum, Columns.HL7MESSAGENUM );
				objectMapper.MapColumn( ref _hl7messagename, Columns.HL7MESSAGENAME );
				objectMapper.MapColumn( ref _hl7messagetype, Columns.HL7MESSAGETYPE );
				objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			} );
		}

		#endregion Properties
		#region Database Access


		/// <summary>
		/// Only a zero key is replaced, so repeated calls draw at most one key. For example, 0
		/// becomes GenerateLegacyKey's HL7Message result, while 7 stays 7.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (hl7messagenum == 0)
			{
				hl7messagenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7Message);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion Database Access

		#region Table Definition
		/// <summary>
		/// Builds five column definitions with hl7messagenum as the only primary column and the
		/// only nonzero MaxNumKey. The two character columns are 32 wide (hl7messagename) and 15
		/// wide (hl7messagetype), and each Property string must match its field's name.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[5];
			
			columns[0] = new Meldanix.Data.ColumnDefinition( "hl7messagenum", Meldanix.Data.DataType.INTEGER );
			columns[0].Property = "_hl7messagenum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 134;

			columns[1] = new Meldanix.Data.ColumnDefinition( "hl7messagename", Meldanix.Data.DataType.CHAR, 32);
			columns[1].Property = "_hl7messagename";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			columns[2] = new Meldanix.Data.ColumnDefinition( "hl7messagetype", Meldanix.Data.DataType.CHAR, 15);
			columns[2].Property = "_hl7messagetype";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			columns[3] = new Meldanix.Data.ColumnDefinition( "itemtypenum", Meldanix.Data.DataType.INTEGER );
			columns[3].Property = "_itemtypenum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			columns[4] = new Meldanix.Data.ColumnDefinition( "flags", Meldanix.Data.DataType.INTEGER );
			columns[4].Property = "_flags";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;


			var indices = new Meldanix.Data.IndexDefinition[0];

			return new Meldanix.Data.TableDefinition( "hl7message", columns, indices, Meldanix.Data.DbSpace.SMALL, typeof(hl7message), "dranerel" );
		}

		#endregion Table Definition
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

	}
}
