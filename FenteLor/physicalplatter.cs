/*
 * Maps two database tables to serializable in-memory rows. One class describes a platter row with
 * three integer key columns and twenty-one further columns; the other carries the same three keys
 * plus one drive string. Each class builds its schema in a static initTableDef, stores it in
 * _tableDef, and resolves typed column handles in its nested Columns class by name from that same
 * definition. Instances hold one row in private fields, and InitializeColumns registers an action
 * pairing each field with its handle. _tableDef must be built before Columns is first read, which
 * C# type initialization provides.
 */
using System;

namespace FenteLor
{
	// ReSharper disable InconsistentNaming
	// ReSharper disable FieldCanBeMadeReadOnly.Local
	// ReSharper disable UnusedAutoPropertyAccessor.Global
	// ReSharper disable UnusedMember.Global

	[Serializable]
	public sealed partial class physicalplatter : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Partial hook declared without a body. C# removes calls to a partial method that has no
		/// implementing declaration, so the call made after the definition is built does nothing
		/// unless an implementation is supplied.
		/// </summary>
		static partial void initTableDef(ref Meldanix.Data.TableDefinition tableDef);
		/// <summary>
		/// Builds the schema in three steps: column definitions, then index definitions that point
		/// back into the column array by position, then the TableDefinition that bundles both with
		/// this type. The result goes through the partial hook before it is returned. The static
		/// _tableDef initializer calls this during type initialization. Because it is internal,
		/// other code in the assembly can call it again and receive a new, separate definition.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Array order matters. The indexes below select columns by position, and the first
			// three entries are the ones flagged IsPrimary, giving a composite key of
			// physicalplatternum, logicalplatternum and diskgroupnum. Inserting or reordering
			// entries changes which columns each index covers.
			Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("physicalplatternum", Meldanix.Data.DataType.INT)
				{
					// Property names the private backing field as a string. It must stay equal to
					// the field declared further down, because nothing in this file checks that
					// the two match.
					Property = "_physicalplatternum", 
					IsPrimary = true, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("logicalplatternum", Meldanix.Data.DataType.INT)
				{
					Property = "_logicalplatternum", 
					IsPrimary = true, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("diskgroupnum", Meldanix.Data.DataType.INT)
				{
					Property = "_diskgroupnum", 
					IsPrimary = true, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("plattertype", Meldanix.Data.DataType.INT)
				{
					Property = "_plattertype", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("diskidalias", Meldanix.Data.DataType.CHAR, 30)
				{
					Property = "_diskidalias", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("diskidfilename", Meldanix.Data.DataType.CHAR, 60)
				{
					Property = "_diskidfilename", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("diskidflag", Meldanix.Data.DataType.INT)
				{
					Property = "_diskidflag", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("diskidsize", Meldanix.Data.DataType.INT)
				{
					Property = "_diskidsize", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("lastuseddrive", Meldanix.Data.DataType.CHAR, 255)
				{
					Property = "_lastuseddrive", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("spacefree", Meldanix.Data.DataType.INT)
				{
					Property = "_spacefree", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("spaceused", Meldanix.Data.DataType.INT)
				{
					Property = "_spaceused", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("disksearchorder", Meldanix.Data.DataType.INT)
				{
					Property = "_disksearchorder", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("blocksize", Meldanix.Data.DataType.INT)
				{
					Property = "_blocksize", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("maxcacheplatters", Meldanix.Data.DataType.INT)
				{
					Property = "_maxcacheplatters", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("platterdeleted", Meldanix.Data.DataType.INT)
				{
					Property = "_platterdeleted", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("onbackupqueue", Meldanix.Data.DataType.INT)
				{
					Property = "_onbackupqueue", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("maxlogicalplatter", Meldanix.Data.DataType.INT)
				{
					Property = "_maxlogicalplatter", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("minlogicalplatter", Meldanix.Data.DataType.INT)
				{
					Property = "_minlogicalplatter", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("dbnum", Meldanix.Data.DataType.INT)
				{
					Property = "_dbnum", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("plattercreated", Meldanix.Data.DataType.INT)
				{
					Property = "_plattercreated", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("ondeletequeue", Meldanix.Data.DataType.INT)
				{
					Property = "_ondeletequeue", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("plattertype2", Meldanix.Data.DataType.INT)
				{
					Property = "_plattertype2", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("storagesystem", Meldanix.Data.DataType.INT)
				{
					Property = "_storagesystem", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("s3bucketnum", Meldanix.Data.DataType.INT)
				{
					Property = "_s3bucketnum", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				}

			};
			// Positions used here, counting physicalplatternum as 0: 2 is diskgroupnum, 1 is
			// logicalplatternum, 0 is physicalplatternum, 15 is onbackupqueue and 20 is
			// ondeletequeue. All four indexes are placed in DB_DATA, the same space as the table.
			Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("physicalplatter1", new Meldanix.Data.ColumnDefinition[] { columnDefs[2], columnDefs[1], columnDefs[0] }, Meldanix.Data.DbSpace.DB_DATA)
				{
					// Only this index sets IsUnique. It covers the whole primary key with
					// diskgroupnum leading. For (diskgroupnum, logicalplatternum,
					// physicalplatternum), rows (5, 2, 7) and (5, 2, 8) may coexist, but a second
					// (5, 2, 7) breaks uniqueness. The other three indexes do not set IsUnique.
					IsUnique = true
				},
				new Meldanix.Data.IndexDefinition("physicalplatter2", new Meldanix.Data.ColumnDefinition[] { columnDefs[2], columnDefs[0] }, Meldanix.Data.DbSpace.DB_DATA),
				new Meldanix.Data.IndexDefinition("physicalplatter3", new Meldanix.Data.ColumnDefinition[] { columnDefs[15] }, Meldanix.Data.DbSpace.DB_DATA),
				new Meldanix.Data.IndexDefinition("physicalplatter4", new Meldanix.Data.ColumnDefinition[] { columnDefs[20] }, Meldanix.Data.DbSpace.DB_DATA)
			};

			// The table name string equals typeof(physicalplatter).Name, which is also what
			// TableName returns. Renaming the class would change TableName but not this string.
			// The type argument ties the definition back to this class.
			Meldanix.Data.TableDefinition tableDef = new Meldanix.Data.TableDefinition("physicalplatter", columnDefs, indexDefs, Meldanix.Data.DbSpace.DB_DATA, typeof(physicalplatter), "dranerel");
			// tableDef is passed by ref, so a hook implementation may adjust the definition or
			// replace it entirely. Whatever tableDef holds afterwards is what is returned and
			// stored in _tableDef.
			initTableDef(ref tableDef);

			return tableDef;
		}


        /// <summary>
        /// Initialized when the type initializes. Columns reads this field, so its handles see a
        /// finished definition, provided Columns is not touched from inside initTableDef itself.
        /// </summary>
        [NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Holds a typed handle for each column, each resolved by name from _tableDef, so the
        /// strings here must match the ColumnDefinition names exactly. Reading any member forces
        /// physicalplatter's type initializer to run first, because the initializers read its
        /// static _tableDef.
        /// </summary>
        public static class Columns
        {
			/// <summary>
			/// Handle types follow the column kind: INT columns get IntegerColumn and CHAR columns
			/// get CharColumn, matching the DataType used in the definitions.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn PHYSICALPLATTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("physicalplatternum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn LOGICALPLATTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PLATTERTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("plattertype", _tableDef);
			public static readonly Meldanix.Data.CharColumn DISKIDALIAS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("diskidalias", _tableDef);
			public static readonly Meldanix.Data.CharColumn DISKIDFILENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("diskidfilename", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DISKIDFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("diskidflag", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DISKIDSIZE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("diskidsize", _tableDef);
			public static readonly Meldanix.Data.CharColumn LASTUSEDDRIVE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("lastuseddrive", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SPACEFREE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("spacefree", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SPACEUSED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("spaceused", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DISKSEARCHORDER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("disksearchorder", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn BLOCKSIZE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("blocksize", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn MAXCACHEPLATTERS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxcacheplatters", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PLATTERDELETED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("platterdeleted", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ONBACKUPQUEUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("onbackupqueue", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn MAXLOGICALPLATTER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxlogicalplatter", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn MINLOGICALPLATTER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("minlogicalplatter", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dbnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PLATTERCREATED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("plattercreated", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ONDELETEQUEUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ondeletequeue", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PLATTERTYPE2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("plattertype2", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn STORAGESYSTEM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("storagesystem", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn S3BUCKETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("s3bucketnum", _tableDef);
			/// <summary>
			/// All lists the twenty-four handles in the same order as columnDefs. Adding a column
			/// to the schema needs an entry here as well as a handle, a field, a property and a map
			/// call.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { PHYSICALPLATTERNUM, LOGICALPLATTERNUM, DISKGROUPNUM, PLATTERTYPE, DISKIDALIAS, DISKIDFILENAME, DISKIDFLAG, DISKIDSIZE, LASTUSEDDRIVE, SPACEFREE, SPACEUSED, DISKSEARCHORDER, BLOCKSIZE, MAXCACHEPLATTERS, PLATTERDELETED, ONBACKUPQUEUE, MAXLOGICALPLATTER, MINLOGICALPLATTER, DBNUM, PLATTERCREATED, ONDELETEQUEUE, PLATTERTYPE2, STORAGESYSTEM, S3BUCKETNUM });
        }

		/// <summary>
		/// Returns the one shared static definition, so every instance reports the same object
		/// rather than building its own.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

        /// <summary>
        /// Compile-time string constants, usable where a constant expression is required, such as
        /// attribute arguments or switch labels. They repeat the names used in columnDefs and
        /// Columns, so all three must change together.
        /// </summary>
        public static class ColumnNames
        {
			public const string PHYSICALPLATTERNUM = "physicalplatternum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string PLATTERTYPE = "plattertype";
			public const string DISKIDALIAS = "diskidalias";
			public const string DISKIDFILENAME = "diskidfilename";
			public const string DISKIDFLAG = "diskidflag";
			public const string DISKIDSIZE = "diskidsize";
			public const string LASTUSEDDRIVE = "lastuseddrive";
			public const string SPACEFREE = "spacefree";
			public const string SPACEUSED = "spaceused";
			public const string DISKSEARCHORDER = "disksearchorder";
			public const string BLOCKSIZE = "blocksize";
			public const string MAXCACHEPLATTERS = "maxcacheplatters";
			public const string PLATTERDELETED = "platterdeleted";
			public const string ONBACKUPQUEUE = "onbackupqueue";
			public const string MAXLOGICALPLATTER = "maxlogicalplatter";
			public const string MINLOGICALPLATTER = "minlogicalplatter";
			public const string DBNUM = "dbnum";
			public const string PLATTERCREATED = "plattercreated";
			public const string ONDELETEQUEUE = "ondeletequeue";
			public const string PLATTERTYPE2 = "plattertype2";
			public const string STORAGESYSTEM = "storagesystem";
			public const string S3BUCKETNUM = "s3bucketnum";
        }




		/// <summary>
		/// One field per column, in definition order. INT columns are held as long and CHAR columns
		/// as string. Integer fields have no initializer, so they start at zero.
		/// </summary>
		private long _physicalplatternum;
		private long _logicalplatternum;
		private long _diskgroupnum;
		private long _plattertype;
		/// <summary>
		/// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new,
		/// unmapped object already carries that value in its CHAR columns. The schema widths are
		/// 30, 60 and 255, but neither the field nor the property limits the length here.
		/// </summary>
		private string _diskidalias = Common.Default.ONBASE_DEFAULT_STRING;
		private string _diskidfilename = Common.Default.ONBASE_DEFAULT_STRING;
		private long _diskidflag;
		private long _diskidsize;
		private string _lastuseddrive = Common.Default.ONBASE_DEFAULT_STRING;
		private long _spacefree;
		private long _spaceused;
		private long _disksearchorder;
		private long _blocksize;
		private long _maxcacheplatters;
		private long _platterdeleted;
		private long _onbackupqueue;
		private long _maxlogicalplatter;
		private long _minlogicalplatter;
		private long _dbnum;
		private long _plattercreated;
		private long _ondeletequeue;
		private long _plattertype2;
		private long _storagesystem;
		private long _s3bucketnum;
		/// <summary>
		/// Does no work of its own; the field initializers above supply the defaults.
		/// </summary>
		public physicalplatter()
		{
		}

		
		/// <summary>
		/// The setter does not assign the field itself. It passes the field by ref to the base
		/// class helper setFieldIfDifferent, which controls whether the field is written. The
		/// getter returns the field directly. Every property below follows this pattern.
		/// </summary>
		public long physicalplatternum
		{
			get { return _physicalplatternum; }
			set { setFieldIfDifferent<long>(ref _physicalplatternum, value); }
		}


		
		public long logicalplatternum
		{
			get { return _logicalplatternum; }
			set { setFieldIfDifferent<long>(ref _logicalplatternum, value); }
		}


		
		public long diskgroupnum
		{
			get { return _diskgroupnum; }
			set { setFieldIfDifferent<long>(ref _diskgroupnum, value); }
		}


		
		public long plattertype
		{
			get { return _plattertype; }
			set { setFieldIfDifferent<long>(ref _plattertype, value); }
		}


		
		/// <summary>
		/// String setters use the same helper with T = string. A null value is handed straight to
		/// the helper, with no check in this property.
		/// </summary>
		public string diskidalias
		{
			get { return _diskidalias; }
			set { setFieldIfDifferent<string>(ref _diskidalias, value); }
		}


		
		public string diskidfilename
		{
			get { return _diskidfilename; }
			set { setFieldIfDifferent<string>(ref _diskidfilename, value); }
		}


		
		public long diskidflag
		{
			get { return _diskidflag; }
			set { setFieldIfDifferent<long>(ref _diskidflag, value); }
		}


		
		public long diskidsize
		{
			get { return _diskidsize; }
			set { setFieldIfDifferent<long>(ref _diskidsize, value); }
		}


		
		public string lastuseddrive
		{
			get { return _lastuseddrive; }
			set { setFieldIfDifferent<string>(ref _lastuseddrive, value); }
		}


		
		public long spacefree
		{
			get { return _spacefree; }
			set { setFieldIfDifferent<long>(ref _spacefree, value); }
		}


		
		public long spaceused
		{
			get { return _spaceused; }
			set { setFieldIfDifferent<long>(ref _spaceused, value); }
		}


		
		public long disksearchorder
		{
			get { return _disksearchorder; }
			set { setFieldIfDifferent<long>(ref _disksearchorder, value); }
		}


		
		public long blocksize
		{
			get { return _blocksize; }
			set { setFieldIfDifferent<long>(ref _blocksize, value); }
		}


		
		public long maxcacheplatters
		{
			get { return _maxcacheplatters; }
			set { setFieldIfDifferent<long>(ref _maxcacheplatters, value); }
		}


		
		public long platterdeleted
		{
			get { return _platterdeleted; }
			set { setFieldIfDifferent<long>(ref _platterdeleted, value); }
		}


		
		public long onbackupqueue
		{
			get { return _onbackupqueue; }
			set { setFieldIfDifferent<long>(ref _onbackupqueue, value); }
		}


		
		public long maxlogicalplatter
		{
			get { return _maxlogicalplatter; }
			set { setFieldIfDifferent<long>(ref _maxlogicalplatter, value); }
		}


		
		public long minlogicalplatter
		{
			get { return _minlogicalplatter; }
			set { setFieldIfDifferent<long>(ref _minlogicalplatter, value); }
		}


		
		public long dbnum
		{
			get { return _dbnum; }
			set { setFieldIfDifferent<long>(ref _dbnum, value); }
		}


		
		public long plattercreated
		{
			get { return _plattercreated; }
			set { setFieldIfDifferent<long>(ref _plattercreated, value); }
		}


		
		public long ondeletequeue
		{
			get { return _ondeletequeue; }
			set { setFieldIfDifferent<long>(ref _ondeletequeue, value); }
		}


		
		public long plattertype2
		{
			get { return _plattertype2; }
			set { setFieldIfDifferent<long>(ref _plattertype2, value); }
		}


		
		public long storagesystem
		{
			get { return _storagesystem; }
			set { setFieldIfDifferent<long>(ref _storagesystem, value); }
		}


		
		public long s3bucketnum
		{
			get { return _s3bucketnum; }
			set { setFieldIfDifferent<long>(ref _s3bucketnum, value); }
		}


		private static string _tableName;
        /// <summary>
        /// Computed on first read from the class name and cached in _tableName. The value is
        /// "physicalplatter", the same string given to TableDefinition as the table name.
        /// </summary>
        public static string TableName
		{
			get
			{
				// Null is the only "not yet computed" marker. Because a type name is never null,
				// the cached value is reused on later reads. Concurrent first reads may each
				// compute it, but they produce the same string.
				if (_tableName == null)
				{
					_tableName = typeof(physicalplatter).Name;
				}
				return _tableName;
			}
		}


		/// <summary>
		/// Registers one action that, given an objectMapper, pairs each private field by ref with
		/// its column handle. The builder, not this method, decides when the action runs. The
		/// lambda captures this instance, so it works on this object's own fields.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
				{
					// Twenty-four calls, one per field, in the same order as Columns.All, each
					// field matched to the handle of the same name. A field left out of this list
					// would not be mapped by the action.
					objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
					objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
					objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
					objectMapper.MapColumn(ref _plattertype, Columns.PLATTERTYPE);
					objectMapper.MapColumn(ref _diskidalias, Columns.DISKIDALIAS);
					objectMapper.MapColumn(ref _diskidfilename, Columns.DISKIDFILENAME);
					objectMapper.MapColumn(ref _diskidflag, Columns.DISKIDFLAG);
					objectMapper.MapColumn(ref _diskidsize, Columns.DISKIDSIZE);
					objectMapper.MapColumn(ref _lastuseddrive, Columns.LASTUSEDDRIVE);
					objectMapper.MapColumn(ref _spacefree, Columns.SPACEFREE);
					objectMapper.MapColumn(ref _spaceused, Columns.SPACEUSED);
					objectMapper.MapColumn(ref _disksearchorder, Columns.DISKSEARCHORDER);
					objectMapper.MapColumn(ref _blocksize, Columns.BLOCKSIZE);
					objectMapper.MapColumn(ref _maxcacheplatters, Columns.MAXCACHEPLATTERS);
					objectMapper.MapColumn(ref _platterdeleted, Columns.PLATTERDELETED);
					objectMapper.MapColumn(ref _onbackupqueue, Columns.ONBACKUPQUEUE);
					objectMapper.MapColumn(ref _maxlogicalplatter, Columns.MAXLOGICALPLATTER);
					objectMapper.MapColumn(ref _minlogicalplatter, Columns.MINLOGICALPLATTER);
					objectMapper.MapColumn(ref _dbnum, Columns.DBNUM);
					objectMapper.MapColumn(ref _plattercreated, Columns.PLATTERCREATED);
					objectMapper.MapColumn(ref _ondeletequeue, Columns.ONDELETEQUEUE);
					objectMapper.MapColumn(ref _plattertype2, Columns.PLATTERTYPE2);
					objectMapper.MapColumn(ref _storagesystem, Columns.STORAGESYSTEM);
					objectMapper.MapColumn(ref _s3bucketnum, Columns.S3BUCKETNUM);
				});
		}


 
        /// <summary>
        /// Overridden with an empty body, so calling it with any dataSourceName changes nothing on
        /// this type. Every column is defined with MaxNumKey 0 and IsIdentity false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Always false for this type, regardless of the row's data.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
	}


	[Serializable]
	public sealed partial class physicalplatterpaths : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Same kind of partial hook as in physicalplatter, but separate per class. Only this
		/// class's definition passes through it.
		/// </summary>
		static partial void initTableDef(ref Meldanix.Data.TableDefinition tableDef);
		/// <summary>
		/// Same build sequence as the platter schema, with four columns and an empty index list.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Uses the same three-column primary key as physicalplatter, with lastuseddrive (CHAR
			// 255, as in the wider table) as the only other column. Nothing in this definition
			// declares a link between the two tables.
			Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("physicalplatternum", Meldanix.Data.DataType.INT)
				{
					// As in the platter schema, this string must equal the name of the backing
					// field declared below.
					Property = "_physicalplatternum", 
					IsPrimary = true, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("logicalplatternum", Meldanix.Data.DataType.INT)
				{
					Property = "_logicalplatternum", 
					IsPrimary = true, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("diskgroupnum", Meldanix.Data.DataType.INT)
				{
					Property = "_diskgroupnum", 
					IsPrimary = true, 
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("lastuseddrive", Meldanix.Data.DataType.CHAR, 255)
				{
					Property = "_lastuseddrive", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0
				}

			};
			// Empty array: no secondary or unique index is declared, so the IsPrimary flags are
			// the only key information in this schema.
			Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[]
			{
			};

			// "physicalplatterpaths" matches this class's type name, which is what its TableName
			// returns.
			Meldanix.Data.TableDefinition tableDef = new Meldanix.Data.TableDefinition("physicalplatterpaths", columnDefs, indexDefs, Meldanix.Data.DbSpace.DB_DATA, typeof(physicalplatterpaths), "dranerel");
			initTableDef(ref tableDef);

			return tableDef;
		}


        /// <summary>
        /// A separate static definition for this class. Its Columns handles resolve against this
        /// definition, not the platter table's, even where the column names are the same.
        /// </summary>
        [NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// These handles are distinct from physicalplatter.Columns. For example,
        /// physicalplatterpaths.Columns.LASTUSEDDRIVE and physicalplatter.Columns.LASTUSEDDRIVE are
        /// bound to different table definitions even though both use the name "lastuseddrive".
        /// </summary>
        public static class Columns
        {
			public static readonly Meldanix.Data.IntegerColumn PHYSICALPLATTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("physicalplatternum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn LOGICALPLATTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn LASTUSEDDRIVE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("lastuseddrive", _tableDef);
			/// <summary>
			/// Four handles in definition order, matching the four map calls in InitializeColumns.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { PHYSICALPLATTERNUM, LOGICALPLATTERNUM, DISKGROUPNUM, LASTUSEDDRIVE });
        }

		/// <summary>
		/// Returns this class's own static definition, shared by all its instances.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

        public static class ColumnNames
        {
			public const string PHYSICALPLATTERNUM = "physicalplatternum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LASTUSEDDRIVE = "lastuseddrive";
        }




		/// <summary>
		/// Key fields default to zero, so a new row's key is (0, 0, 0) until the properties are
		/// set. No code in this class generates key values.
		/// </summary>
		private long _physicalplatternum;
		private long _logicalplatternum;
		private long _diskgroupnum;
		private string _lastuseddrive = Common.Default.ONBASE_DEFAULT_STRING;
		public physicalplatterpaths()
		{
		}

		
		/// <summary>
		/// Same setter pattern as the platter class: the field goes by ref to setFieldIfDifferent,
		/// and the getter returns it directly.
		/// </summary>
		public long physicalplatternum
		{
			get { return _physicalplatternum; }
			set { setFieldIfDifferent<long>(ref _physicalplatternum, value); }
		}


		
		public long logicalplatternum
		{
			get { return _logicalplatternum; }
			set { setFieldIfDifferent<long>(ref _logicalplatternum, value); }
		}


		
		public long diskgroupnum
		{
			get { return _diskgroupnum; }
			set { setFieldIfDifferent<long>(ref _diskgroupnum, value); }
		}


		
		public string lastuseddrive
		{
			get { return _lastuseddrive; }
			set { setFieldIfDifferent<string>(ref _lastuseddrive, value); }
		}


		private static string _tableName;
        /// <summary>
        /// Lazily cached like the platter version; it returns "physicalplatterpaths".
        /// </summary>
        public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(physicalplatterpaths).Name;
				}
				return _tableName;
			}
		}


		/// <summary>
		/// Maps all four fields of this instance to their handles in this class's Columns, in
		/// definition order.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
				{
					objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
					objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
					objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
					objectMapper.MapColumn(ref _lastuseddrive, Columns.LASTUSEDDRIVE);
				});
		}


 
        /// <summary>
        /// Empty override, as in physicalplatter. Calling it does nothing for this type.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Always false for this type, as in physicalplatter.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
	}


	// ReSharper restore InconsistentNaming
	// ReSharper restore FieldCanBeMadeReadOnly.Local
	// ReSharper restore UnusedAutoPropertyAccessor.Global
	// ReSharper restore UnusedMember.Global
}
