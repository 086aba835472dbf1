/*
 * Maps one row of the amobjxusergroup table. The row has four integer columns that link an object
 * type and object number to a user group number, plus flags. initTableDef builds the table
 * definition once, during static initialization. The nested Columns class then creates its typed
 * column handles from that same definition, so both describe the same four columns. Public
 * properties write through setFieldIfDifferent with the column name. The mapping delegate from
 * InitializeColumns binds the private fields by reference instead. No column is marked primary, so
 * SetMaxnumKey has nothing to generate.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;
namespace FenteLor
{
	[System.Serializable]
	public sealed class amobjxusergroup : DataObject
	{
		private long _objecttypeid;

		private long _objectnum;

		private long _usergroupnum;

		private long _flags;

		/// <summary>
		/// Built once during static initialization, and GetTableDefinition returns it for every
		/// instance. When Columns reads this field, the access forces this class's static
		/// initializer to run first, so the handles are created against a finished definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;


		// Constructors

		public amobjxusergroup():base()
		{
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return amobjxusergroup._tableDef;
		}

		public long objecttypeid
		{
			get {
				return this._objecttypeid;
			}
			set {
				this.setFieldIfDifferent<long>(ref this._objecttypeid, value, "objecttypeid");
			}
		}

		public long objectnum
		{
			get {
				return this._objectnum;
			}
			set {
				this.setFieldIfDifferent<long>(ref this._objectnum, value, "objectnum");
			}
		}

		public long usergroupnum
		{
			get {
				return this._usergroupnum;
			}
			set {
				this.setFieldIfDifferent<long>(ref this._usergroupnum, value, "usergroupnum");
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
		/// A constant name for the underlying database table that this <see cref="T:FenteLor.amobjxusergroup" /> is based off of.
		/// </summary>
		public static string TableName
		{
			get{
				// Lazily caches the class name, which is the same string passed to TableDefinition
				// as the table name in initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(amobjxusergroup).Name;
				}
				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper gets each field by ref, so values it loads go straight into the fields
			// without passing through the property setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _objecttypeid, Columns.OBJECTTYPEID);
				objectMapper.MapColumn(ref _objectnum, Columns.OBJECTNUM);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Left empty because no column here is primary or carries a MaxNumKey, so there is no key
		/// to fill in.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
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
				new ColumnDefinition("objecttypeid", DataType.Integer)
				{
					Property="_objecttypeid",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("objectnum", DataType.Integer)
				{
					Property="_objectnum",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("usergroupnum", DataType.Integer)
				{
					Property="_usergroupnum",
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
			// The only index covers objecttypeid then objectnum and leaves IsUnique unset, unlike
			// the role and organization indexes.
			indexes = new IndexDefinition[]{
				new IndexDefinition("amobjxusergroup1", new ColumnDefinition[]{ columns[0], columns[1] }, DbSpace.RegularDRANEREL)
				{
				}
			};
			tableDef = new TableDefinition("amobjxusergroup", columns, indexes, DbSpace.RegularDRANEREL, typeof(amobjxusergroup), "dranerel");
			return tableDef;
		}

		public static class Columns
		{
			public static readonly IntegerColumn OBJECTTYPEID = DatabaseColumn.Create<IntegerColumn>("objecttypeid", amobjxusergroup._tableDef);
			public static readonly IntegerColumn OBJECTNUM = DatabaseColumn.Create<IntegerColumn>("objectnum", amobjxusergroup._tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", amobjxusergroup._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", amobjxusergroup._tableDef);
			/// <summary>
			/// Static initializers run in textual order, so the four handles above exist before All
			/// collects them. If All were moved above them, it would be built from nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				amobjxusergroup.Columns.OBJECTTYPEID,
				amobjxusergroup.Columns.OBJECTNUM,
				amobjxusergroup.Columns.USERGROUPNUM,
				amobjxusergroup.Columns.FLAGS
			});
		}


		public static class ColumnNames
		{
			public const string OBJECTTYPEID = "objecttypeid";
			public const string OBJECTNUM = "objectnum";
			public const string USERGROUPNUM = "usergroupnum";
			public const string FLAGS = "flags";
		}
	}
}
