/*
 * Maps one row of the amorganrole table: a numeric role key, a role name of up to 255 characters,
 * and flags. The table definition is built once in static initialization and shared with the
 * nested Columns handles. InitializeColumns binds the private fields to those handles by reference
 * for the mapper. amrolenum is the primary key, and SetMaxnumKey fills it from KeyGenerator only
 * when it is still zero.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;
namespace FenteLor
{
	[System.Serializable]
	public sealed class amorganrole : DataObject
	{
		private long _amrolenum;

		/// <summary>
		/// New instances start with the shared default string from FenteLor.Common.Default, so that
		/// value stays until a setter or the mapper replaces it.
		/// </summary>
		private string _amrolename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private long _flags;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;


		// Constructors

		public amorganrole():base()
		{
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return amorganrole._tableDef;
		}

		public long amrolenum
		{
			get {
				return this._amrolenum;
			}
			set {
				this.setFieldIfDifferent<long>(ref this._amrolenum, value, "amrolenum");
			}
		}

		public string amrolename
		{
			get {
				return this._amrolename;
			}
			set {
				this.setFieldIfDifferent<string>(ref this._amrolename, value, "amrolename");
			}
		}

		public long flags
		{
			get {
				return this._flags;
			}
			set {
				this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
			}
		}

		/// <summary>
		/// A constant name for the underlying database table that this <see cref="T:FenteLor.amorganrole" /> is based off of.
		/// </summary>
		public static string TableName
		{
			get{
				if (_tableName == null)
				{
					_tableName = typeof(amorganrole).Name;
				}
				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// Fields are bound by ref, so loaded values bypass setFieldIfDifferent; the call
				// order matches the column order in the definition.
				objectMapper.MapColumn(ref _amrolenum, Columns.AMROLENUM);
				objectMapper.MapColumn(ref _amrolename, Columns.AMROLENAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero marks an unassigned key. A role with amrolenum 0 gets a new AMRoleNum legacy
			// key, while one already holding 12 keeps 12. The new value is written through the
			// property setter.
			if (amrolenum==0)
			{
				amrolenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMRoleNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get{
				return false;
			}
		}
		
		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			ColumnDefinition[] columns;
			IndexDefinition[] indexes;
			columns = new ColumnDefinition[]{
				new ColumnDefinition("amrolenum", DataType.Integer)
				{
					// The only primary key column here, and the only one with a nonzero MaxNumKey.
					Property="_amrolenum",
					IsPrimary=true,
					IsIdentity=false,
					MaxNumKey=373
				},
				new ColumnDefinition("amrolename", DataType.Char, 255)
				{
					Property="_amrolename",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property="_flags",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				}
			};
			// Declared unique on amrolenum alone, matching the single-column primary key.
			indexes = new IndexDefinition[]{
				new IndexDefinition("amorganrole1", new ColumnDefinition[]{ columns[0] }, DbSpace.RegularDRANEREL)
				{
					IsUnique=true
				}
			};
			tableDef = new TableDefinition("amorganrole", columns, indexes, DbSpace.RegularDRANEREL, typeof(amorganrole), "dranerel");
			return tableDef;
		}

		public static class Columns
		{
			public static readonly IntegerColumn AMROLENUM = DatabaseColumn.Create<IntegerColumn>("amrolenum", amorganrole._tableDef);
			public static readonly CharColumn AMROLENAME = DatabaseColumn.Create<CharColumn>("amrolename", amorganrole._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", amorganrole._tableDef);
			/// <summary>
			/// Listed in definition order, after the three handles above have already been
			/// initialized.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				amorganrole.Columns.AMROLENUM,
				amorganrole.Columns.AMROLENAME,
				amorganrole.Columns.FLAGS
			});
		}


		public static class ColumnNames
		{
			public const string AMROLENUM = "amrolenum";
			public const string AMROLENAME = "amrolename";
			public const string FLAGS = "flags";
		}
	}
}
