using System;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class contains all functions for database table rmusergattribute.
	///
	/// This is the DataObject class for rmusergattribute.
	/// </summary>
	[Serializable]
	public sealed class rmusergattribute : DataObject
	{
		//This is a TableDefinition object initialized by initTableDef.
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region Column Definitions

		/////////BEGIN FIELDS/////////////////
		/// <summary>
		/// Defines pertinent information about fields within this class.
		///
		/// This class uses column names to reference fields within the database.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// usergattributeid column definition
			/// </summary>
			public static readonly IntegerColumn USERGATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>("usergattributeid", _tableDef);
			
			/// <summary>
			/// attributeid column definition
			/// </summary>
			public static readonly IntegerColumn ATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>("attributeid", _tableDef);
			
			/// <summary>
			/// classid column definition
			/// </summary>
			public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
			
			/// <summary>
			/// usergroupnum column definition
			/// </summary>
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			
			/// <summary>
			/// usergrouprights column definition
			/// </summary>
			public static readonly IntegerColumn USERGROUPRIGHTS = DatabaseColumn.Create<IntegerColumn>("usergrouprights", _tableDef);
			
			/// <summary>
			/// All columns referenced by this object
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				USERGATTRIBUTEID,
				ATTRIBUTEID,
				CLASSID,
				USERGROUPNUM,
				USERGROUPRIGHTS
			});
			
		}

        /// <summary>
        /// Column names for Export DTO
        /// </summary>
        public static class ColumnNames
        {
			/// <summary>
			/// USERGATTRIBUTEID column definition
			/// </summary>
			public const string USERGATTRIBUTEID = "usergattributeid";
			
			/// <summary>
			/// ATTRIBUTEID column definition
			/// </summary>
			public const string ATTRIBUTEID = "attributeid";
			
			/// <summary>
			/// CLASSID column definition
			/// </summary>
			public const string CLASSID = "classid";
			
			/// <summary>
			/// USERGROUPNUM column definition
			/// </summary>
			public const string USERGROUPNUM = "usergroupnum";
			
			/// <summary>
			/// USERGROUPRIGHTS column definition
			/// </summary>
			public const string USERGROUPRIGHTS = "usergrouprights";
			
        }
		/////////END FIELDS/////////////////

		#endregion

		/// <summary>
		/// Gets the table definition for this class.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the single per-type definition made by initTableDef when the class is first
			// used.
			return _tableDef;
		}

		/// <summary>
		/// Starts at 0, and SetMaxnumKey gives no key, so the caller must set the id before saving
		/// a new row.
		/// </summary>
		private long _usergattributeid = 0;
		/// <summary>
		/// Accesses database field rmusergattribute.usergattributeid
		/// </summary>
		public long usergattributeid
		{
			get
			{
				return _usergattributeid;
			}
			set
			{
				// The name string must match the column name exactly, since that is what ties this
				// setter to the column it marks as changed.
				setFieldIfDifferent(ref _usergattributeid, value, "usergattributeid");
			}
		}

		private long _attributeid = 0;
		/// <summary>
		/// Accesses database field rmusergattribute.attributeid
		/// </summary>
		public long attributeid
		{
			get
			{
				return _attributeid;
			}
			set
			{
				setFieldIfDifferent(ref _attributeid, value, "attributeid");
			}
		}

		private long _classid = 0;
		/// <summary>
		/// Accesses database field rmusergattribute.classid
		/// </summary>
		public long classid
		{
			get
			{
				return _classid;
			}
			set
			{
				setFieldIfDifferent(ref _classid, value, "classid");
			}
		}

		/// <summary>
		/// Together with attributeid and classid, this says which group the rights apply to. The
		/// only index in this definition is on the id column, so the same combination is not
		/// prevented from appearing twice.
		/// </summary>
		private long _usergroupnum = 0;
		/// <summary>
		/// Accesses database field rmusergattribute.usergroupnum
		/// </summary>
		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
			}
		}

		/// <summary>
		/// Stored as a plain long; this class places no range on it and adds no meaning to its
		/// bits.
		/// </summary>
		private long _usergrouprights = 0;
		/// <summary>
		/// Accesses database field rmusergattribute.usergrouprights
		/// </summary>
		public long usergrouprights
		{
			get
			{
				return _usergrouprights;
			}
			set
			{
				setFieldIfDifferent(ref _usergrouprights, value, "usergrouprights");
			}
		}

		/// <summary>
		/// Default constructor.  Constructs an empty class.
		/// </summary>
		public rmusergattribute()
		{
		}

		private static string _tableName;
		/// <summary>
		/// Gets the table name for this class.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Taken from the class name, which only agrees with the "rmusergattribute"
					// literal in initTableDef while neither is renamed. A race here at worst fills
					// the cache twice with the same value.
					_tableName = typeof(rmusergattribute).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Maps the fields of this object to their database columns.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The MapColumn calls follow the column array order. Leaving one out makes that column
			// silently keep its default instead of the stored value.
			Action<IDataObjectMapper> mapAction = delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _usergattributeid, Columns.USERGATTRIBUTEID);
				objectMapper.MapColumn(ref _attributeid, Columns.ATTRIBUTEID);
				objectMapper.MapColumn(ref _classid, Columns.CLASSID);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _usergrouprights, Columns.USERGROUPRIGHTS);
			};
			builder.SetMapAction(mapAction);
		}

		/// <summary>
		/// Does nothing, as this table uses non-standard key generation.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// See if this table uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always true, so the key is never produced by the standard counter;
				// usergattributeid comes only from the caller.
				return true;
			}
		}

		/// <summary>
		/// Initializes the table definition for this class.  The table definition is used to describe the
		/// underlying database table.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[]
			{
				// Column 0
				new ColumnDefinition("usergattributeid", DataType.Integer)
				{
					// The Property text must name the field exactly, so a rename of
					// _usergattributeid needs the same change here.
					Property = "_usergattributeid",
					IsPrimary = true,
				},
				// Column 1
				new ColumnDefinition("attributeid", DataType.Integer)
				{
					Property = "_attributeid",
				},
				// Column 2
				new ColumnDefinition("classid", DataType.Integer)
				{
					Property = "_classid",
				},
				// Column 3
				new ColumnDefinition("usergroupnum", DataType.Integer)
				{
					Property = "_usergroupnum",
				},
				// Column 4
				new ColumnDefinition("usergrouprights", DataType.Integer)
				{
					Property = "_usergrouprights",
				},
			};
			// Index 0 is on cols[0], so it follows whatever column sits first in the array.
			IndexDefinition[] ind = new IndexDefinition[]
			{
				// Index 0
				new IndexDefinition("rmusergattribute1", new ColumnDefinition[] { cols[0], }, DbSpace.Data)
				{
					// Unique on the id, so two new rows both left at 0 cannot both be saved.
					IsUnique = true,
				},
			};
			// The schema passed here is what the Columns entries look up by name.
			return new TableDefinition("rmusergattribute", cols, ind, DbSpace.Data, typeof(rmusergattribute), "dranerel");
		}
	}
}
