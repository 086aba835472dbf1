/*
 * Maps rows of jhindexname onto a serializable DataObject: an integer key jhindexnamenum and a
 * name of up to 255 characters. A static definition built once at type initialization is shared by
 * the Columns handles, the InitializeColumns mapping and GetTableDefinition. Setters pass changes
 * to setFieldIfDifferent with the column name. SetMaxnumKey fills the key from KeyGenerator only
 * while it is zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	#region Table Class
	[Serializable()]
	public sealed class jhindexname : DataObject
	{
		#region Table Reference Variables
		/// <summary>
		/// Built by initTableDef during type initialization and shared by every instance.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		private long _jhindexnamenum;
		#endregion

		#region Public Static Members
		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Lazy fill with "jhindexname". If two threads race, both write the same value.
				if (_tableName == null)
				{
					_tableName = typeof(jhindexname).Name;
				}

				return _tableName;
			}
		}
		#endregion

		#region Table Properties
		public long jhindexnamenum
		{
			get { return _jhindexnamenum; }
			set { setFieldIfDifferent( ref _jhindexnamenum, value, "jhindexnamenum" ); }
		}
		public string jhidxname
		{
			get { return _jhidxname; }
			set { setFieldIfDifferent( ref _jhidxname, value, "jhidxname" ); }
		}
		#endregion

		#region Public Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// The field-to-handle pairs must stay in step with the definitions in
				// initTableDef.
				objectMapper.MapColumn(ref _jhindexnamenum, Columns.JHINDEXNAMENUM);
				objectMapper.MapColumn(ref _jhidxname, Columns.JHIDXNAME);
			});
		}
		#endregion

		#nullable enable
		protected internal override TableDefinition? GetTableDefinition()
		{
			return _tableDef;
		}
		#nullable restore

		#region Table And Column Definitions
		#nullable enable
		internal static TableDefinition? initTableDef()
		{
			ColumnDefinition[] dal = new ColumnDefinition[2];

			dal[0] = new ColumnDefinition( "jhindexnamenum", DataType.Integer );
			dal[0].Property="_jhindexnamenum";
			dal[0].IsPrimary=true;
			dal[0].IsIdentity=false;
			// Only the key column gets a nonzero MaxNumKey.
			dal[0].MaxNumKey=1270;

			dal[1] = new ColumnDefinition( "jhidxname", DataType.Char, 255 );
			dal[1].Property="_jhidxname";
			dal[1].IsPrimary=false;
			dal[1].IsIdentity=false;
			dal[1].MaxNumKey=0;


			IndexDefinition[] idal = new IndexDefinition[1];

			// Unique index on the key. The name column has no index in this definition.
			idal[0] = new IndexDefinition( "jhindexname1", new ColumnDefinition[] { dal[0] }, DbSpace.USER_INDEX );
			idal[0].IsUnique = true;

			return new TableDefinition( "jhindexname", dal, idal, DbSpace.USER_INDEX, typeof(jhindexname), "dranerel");
		}
		#nullable restore

		#endregion

		#region ColumnDefinition class
		public static class Columns
		{
			/// <summary>
			/// Reading a Columns field first runs the outer type initializer, so _tableDef exists
			/// before these handles are made.
			/// </summary>
			public static readonly IntegerColumn JHINDEXNAMENUM = DatabaseColumn.Create<IntegerColumn>("jhindexnamenum", _tableDef);
			public static readonly CharColumn JHIDXNAME = DatabaseColumn.Create<CharColumn>("jhidxname", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { JHINDEXNAMENUM, JHIDXNAME });
		}

		public static class ColumnNames
		{
			public const string JHINDEXNAMENUM = "jhindexnamenum";
			public const string JHIDXNAME = "jhidxname";
		}

		#endregion


		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Set the legacy maxnum key for FenteLor.LegacyKeys.JackHenryIndexNameNum if jhindexnamenum is 0
			
			if( jhindexnamenum == 0 )
			{
				// Replaces only a zero key. A new row at 0 gets a generated key for the data
				// source, while a loaded row with key 9 keeps 9. The assignment goes through the
				// property setter.
				this.jhindexnamenum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.JackHenryIndexNameNum );
			}
		}

		/// <summary>
		/// Instance initializer that runs at construction despite its position, so a new row starts
		/// with this default name rather than null.
		/// </summary>
		private string _jhidxname = Common.Default.ONBASE_DEFAULT_STRING;

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
	}
	#endregion
}
