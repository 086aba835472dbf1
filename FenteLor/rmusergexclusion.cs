using System;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class contains all functions for database table rmusergexclusion.
	///
	/// This is the DataObject class for rmusergexclusion.
	/// </summary>
	[Serializable]
	public sealed class rmusergexclusion : DataObject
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
			/// usergexclusionid column definition
			/// </summary>
			public static readonly IntegerColumn USERGEXCLUSIONID = DatabaseColumn.Create<IntegerColumn>("usergexclusionid", _tableDef);
			
			/// <summary>
			/// rightsmap column definition
			/// </summary>
			public static readonly IntegerColumn RIGHTSMAP = DatabaseColumn.Create<IntegerColumn>("rightsmap", _tableDef);
			
			/// <summary>
			/// rmobjectkey column definition
			/// </summary>
			public static readonly IntegerColumn RMOBJECTKEY = DatabaseColumn.Create<IntegerColumn>("rmobjectkey", _tableDef);
			
			/// <summary>
			/// rmobjecttype column definition
			/// </summary>
			public static readonly IntegerColumn RMOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("rmobjecttype", _tableDef);
			
			/// <summary>
			/// usergroupnum column definition
			/// </summary>
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			
			/// <summary>
			/// All columns referenced by this object
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				USERGEXCLUSIONID,
				RIGHTSMAP,
				RMOBJECTKEY,
				RMOBJECTTYPE,
				USERGROUPNUM
			});
			
		}

        /// <summary>
        /// Column names for Export DTO
        /// </summary>
        public static class ColumnNames
        {
			/// <summary>
			/// USERGEXCLUSIONID column definition
			/// </summary>
			public const string USERGEXCLUSIONID = "usergexclusionid";
			
			/// <summary>
			/// RIGHTSMAP column definition
			/// </summary>
			public const string RIGHTSMAP = "rightsmap";
			
			/// <summary>
			/// RMOBJECTKEY column definition
			/// </summary>
			public const string RMOBJECTKEY = "rmobjectkey";
			
			/// <summary>
			/// RMOBJECTTYPE column definition
			/// </summary>
			public const string RMOBJECTTYPE = "rmobjecttype";
			
			/// <summary>
			/// USERGROUPNUM column definition
			/// </summary>
			public const string USERGROUPNUM = "usergroupnum";
			
        }
		/////////END FIELDS/////////////////

		#endregion

		/// <summary>
		/// Gets the table definition for this class.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the one definition built by initTableDef and shared by all instances.
			return _tableDef;
		}

		/// <summary>
		/// Defaults to 0; because SetMaxnumKey generates nothing, the caller supplies the key.
		/// </summary>
		private long _usergexclusionid = 0;
		/// <summary>
		/// Accesses database field rmusergexclusion.usergexclusionid
		/// </summary>
		public long usergexclusionid
		{
			get
			{
				return _usergexclusionid;
			}
			set
			{
				// The name string must match the column name in Columns and initTableDef, since
				// that is what records this column as changed.
				setFieldIfDifferent(ref _usergexclusionid, value, "usergexclusionid");
			}
		}

		/// <summary>
		/// Held as a plain long with no range check here; any bit meaning is outside this class.
		/// </summary>
		private long _rightsmap = 0;
		/// <summary>
		/// Accesses database field rmusergexclusion.rightsmap
		/// </summary>
		public long rightsmap
		{
			get
			{
				return _rightsmap;
			}
			set
			{
				setFieldIfDifferent(ref _rightsmap, value, "rightsmap");
			}
		}

		/// <summary>
		/// Together with rmobjecttype, this names the object the exclusion applies to. The two are
		/// separate integers with no constraint between them in this definition.
		/// </summary>
		private long _rmobjectkey = 0;
		/// <summary>
		/// Accesses database field rmusergexclusion.rmobjectkey
		/// </summary>
		public long rmobjectkey
		{
			get
			{
				return _rmobjectkey;
			}
			set
			{
				setFieldIfDifferent(ref _rmobjectkey, value, "rmobjectkey");
			}
		}

		private long _rmobjecttype = 0;
		/// <summary>
		/// Accesses database field rmusergexclusion.rmobjecttype
		/// </summary>
		public long rmobjecttype
		{
			get
			{
				return _rmobjecttype;
			}
			set
			{
				setFieldIfDifferent(ref _rmobjecttype, value, "rmobjecttype");
			}
		}

		private long _usergroupnum = 0;
		/// <summary>
		/// Accesses database field rmusergexclusion.usergroupnum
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
		/// Default constructor.  Constructs an empty class.
		/// </summary>
		public rmusergexclusion()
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
					// Derived from the class name, so it equals "rmusergexclusion" only while the
					// class keeps that name. A concurrent first read can set it twice, but always
					// to the same string.
					_tableName = typeof(rmusergexclusion).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Maps the fields of this object to their database columns.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapping order matches the column array. Any new column must be added both here
			// and in initTableDef.
			Action<IDataObjectMapper> mapAction = delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _usergexclusionid, Columns.USERGEXCLUSIONID);
				objectMapper.MapColumn(ref _rightsmap, Columns.RIGHTSMAP);
				objectMapper.MapColumn(ref _rmobjectkey, Columns.RMOBJECTKEY);
				objectMapper.MapColumn(ref _rmobjecttype, Columns.RMOBJECTTYPE);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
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
				// Always true, so the key for this table is never taken from the standard counter.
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
				new ColumnDefinition("usergexclusionid", DataType.Integer)
				{
					// The field name is given as text, so renaming _usergexclusionid needs this
					// string changed as well.
					Property = "_usergexclusionid",
					IsPrimary = true,
				},
				// Column 1
				new ColumnDefinition("rightsmap", DataType.Integer)
				{
					Property = "_rightsmap",
				},
				// Column 2
				new ColumnDefinition("rmobjectkey", DataType.Integer)
				{
					Property = "_rmobjectkey",
				},
				// Column 3
				new ColumnDefinition("rmobjecttype", DataType.Integer)
				{
					Property = "_rmobjecttype",
				},
				// Column 4
				new ColumnDefinition("usergroupnum", DataType.Integer)
				{
					Property = "_usergroupnum",
				},
			};
			// Covers only cols[0] and leaves IsUnique unset, so this index alone does not stop two
			// rows from sharing a usergexclusionid.
			IndexDefinition[] ind = new IndexDefinition[]
			{
				// Index 0
				new IndexDefinition("rmusergexclusion1", new ColumnDefinition[] { cols[0], }, DbSpace.Data),
			};
			// Provides the table definition that the static Columns fields resolve against by
			// column name.
			return new TableDefinition("rmusergexclusion", cols, ind, DbSpace.Data, typeof(rmusergexclusion), "dranerel");
		}
	}
}
