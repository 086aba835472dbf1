/*
 * Maps one row of the emailqueueattach table: its own key emailqueueattnum plus distrequestnum,
 * sequenceid, attachmenttype, itemnum, classid, lcnum and flags, all integers. Unlike
 * electronicform and emailqueue, the object can produce its key: SetMaxnumKey fills
 * emailqueueattnum from KeyGenerator.GenerateLegacyKey while it is still 0, and this key column is
 * the only one in these definitions with a nonzero MaxNumKey. The static initializer builds a
 * unique index on the key and a second index on distrequestnum and sequenceid; distrequestnum is
 * the same column name emailqueue uses. InitializeColumns binds each backing field to its Columns
 * entry.
 */
namespace FenteLor
{
	[System.Serializable()]
	public sealed class emailqueueattach : Meldanix.Data.DataObject
	{
		
		private long _emailqueueattnum;
		
		private long _distrequestnum;
		
		private long _sequenceid;
		
		private long _attachmenttype;
		
		private long _itemnum;
		
		private long _classid;
		
		private long _lcnum;
		
		private long _flags;

		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		public static class Columns
		{
			
			public static readonly Meldanix.Data.IntegerColumn EMAILQUEUEATTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("emailqueueattnum", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn DISTREQUESTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("distrequestnum", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn SEQUENCEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sequenceid", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn ATTACHMENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("attachmenttype", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn CLASSID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("classid", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn LCNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lcnum", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			
			/// <summary>
			/// All keeps the eight columns in the order of initTableDef's array and the map action;
			/// a new column has to be added in each place, in ColumnNames, and to the array size.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { EMAILQUEUEATTNUM, DISTREQUESTNUM, SEQUENCEID, ATTACHMENTTYPE, ITEMNUM, CLASSID, LCNUM, FLAGS });
		}

		public static class ColumnNames
		{
			
			/// <summary>
			/// Column emailqueueattnum - Base table column name
			/// </summary>
			public const string EMAILQUEUEATTNUM = "emailqueueattnum";
			
			/// <summary>
			/// Column distrequestnum - Base table column name
			/// </summary>
			public const string DISTREQUESTNUM = "distrequestnum";
			
			/// <summary>
			/// Column sequenceid - Base table column name
			/// </summary>
			public const string SEQUENCEID = "sequenceid";
			
			/// <summary>
			/// Column attachmenttype - Base table column name
			/// </summary>
			public const string ATTACHMENTTYPE = "attachmenttype";
			
			/// <summary>
			/// Column itemnum - Base table column name
			/// </summary>
			public const string ITEMNUM = "itemnum";
			
			/// <summary>
			/// Column classid - Base table column name
			/// </summary>
			public const string CLASSID = "classid";
			
			/// <summary>
			/// Column lcnum - Base table column name
			/// </summary>
			public const string LCNUM = "lcnum";
			
			/// <summary>
			/// Column flags - Base table column name
			/// </summary>
			public const string FLAGS = "flags";
		}

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Primary key; 0 means not yet assigned, which is the condition SetMaxnumKey checks before
		/// generating a value.
		/// </summary>
		public long emailqueueattnum
		{
			get
			{
				return _emailqueueattnum;
			}
			set
			{
				setFieldIfDifferent(ref _emailqueueattnum, value, "emailqueueattnum");
			}
		}

		/// <summary>
		/// Together with sequenceid this forms the emailqueueattach2 index, so attachments can be
		/// found by distrequestnum and ordered by sequenceid.
		/// </summary>
		public long distrequestnum
		{
			get
			{
				return _distrequestnum;
			}
			set
			{
				setFieldIfDifferent(ref _distrequestnum, value, "distrequestnum");
			}
		}

		/// <summary>
		/// Second column of emailqueueattach2; the index is not marked unique, so repeated pairs
		/// are not rejected by it.
		/// </summary>
		public long sequenceid
		{
			get
			{
				return _sequenceid;
			}
			set
			{
				setFieldIfDifferent(ref _sequenceid, value, "sequenceid");
			}
		}

		public long attachmenttype
		{
			get
			{
				return _attachmenttype;
			}
			set
			{
				setFieldIfDifferent(ref _attachmenttype, value, "attachmenttype");
			}
		}

		public long itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				setFieldIfDifferent(ref _itemnum, value, "itemnum");
			}
		}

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

		public long lcnum
		{
			get
			{
				return _lcnum;
			}
			set
			{
				setFieldIfDifferent(ref _lcnum, value, "lcnum");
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
		
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Taken from the class name on first use, not from the "emailqueueattach"
					// string in the definition; the two differ if the class is renamed.
					_tableName = typeof(emailqueueattach).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Fields are handed over by reference, so loading a row writes them directly and skips
			// setFieldIfDifferent.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _emailqueueattnum, Columns.EMAILQUEUEATTNUM);
				objectMapper.MapColumn(ref _distrequestnum, Columns.DISTREQUESTNUM);
				objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
				objectMapper.MapColumn(ref _attachmenttype, Columns.ATTACHMENTTYPE);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _classid, Columns.CLASSID);
				objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Generates a key only when emailqueueattnum is still 0: a new object with 0 gets a value
		/// from KeyGenerator, while an object already holding 42 keeps 42, and a second call after
		/// generation leaves the key unchanged.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (emailqueueattnum == 0)
			{
				// Assignment goes through the property, so the new key passes through
				// setFieldIfDifferent like any other change; dataSourceName is passed on to the
				// generator unchanged.
				emailqueueattnum = KeyGenerator.GenerateLegacyKey(
					dataSourceName,
					LegacyKeys.EmailQueueAttachNum);
			}
		}

		/// <summary>
		/// Returns false here as in the other two tables, even though this one generates its key in
		/// SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] cd = new Meldanix.Data.ColumnDefinition[8];
			cd[0] = new Meldanix.Data.ColumnDefinition("emailqueueattnum", Meldanix.Data.DataType.INTEGER);
			cd[0].Property = @"_emailqueueattnum";
			// The only primary column, so emailqueueattnum alone identifies a row.
			cd[0].IsPrimary = true;
			cd[0].IsIdentity = false;
			// The only nonzero MaxNumKey among these definitions; the other columns keep 0.
			cd[0].MaxNumKey = 893;
			// Not primary here; rows are grouped by this value through the second index.
			cd[1] = new Meldanix.Data.ColumnDefinition("distrequestnum", Meldanix.Data.DataType.INTEGER);
			cd[1].Property = @"_distrequestnum";
			cd[1].IsPrimary = false;
			cd[1].IsIdentity = false;
			cd[1].MaxNumKey = 0;
			cd[2] = new Meldanix.Data.ColumnDefinition("sequenceid", Meldanix.Data.DataType.INTEGER);
			cd[2].Property = @"_sequenceid";
			cd[2].IsPrimary = false;
			cd[2].IsIdentity = false;
			cd[2].MaxNumKey = 0;
			cd[3] = new Meldanix.Data.ColumnDefinition("attachmenttype", Meldanix.Data.DataType.INTEGER);
			cd[3].Property = @"_attachmenttype";
			cd[3].IsPrimary = false;
			cd[3].IsIdentity = false;
			cd[3].MaxNumKey = 0;
			cd[4] = new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.INTEGER);
			cd[4].Property = @"_itemnum";
			cd[4].IsPrimary = false;
			cd[4].IsIdentity = false;
			cd[4].MaxNumKey = 0;
			cd[5] = new Meldanix.Data.ColumnDefinition("classid", Meldanix.Data.DataType.INTEGER);
			cd[5].Property = @"_classid";
			cd[5].IsPrimary = false;
			cd[5].IsIdentity = false;
			cd[5].MaxNumKey = 0;
			cd[6] = new Meldanix.Data.ColumnDefinition("lcnum", Meldanix.Data.DataType.INTEGER);
			cd[6].Property = @"_lcnum";
			cd[6].IsPrimary = false;
			cd[6].IsIdentity = false;
			cd[6].MaxNumKey = 0;
			cd[7] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
			cd[7].Property = @"_flags";
			cd[7].IsPrimary = false;
			cd[7].IsIdentity = false;
			cd[7].MaxNumKey = 0;

			Meldanix.Data.IndexDefinition[] id = new Meldanix.Data.IndexDefinition[2];
			// Unique index on the key column in onbase_data, backing the single-column primary
			// key.
			id[0] = new Meldanix.Data.IndexDefinition("emailqueueattach1", new Meldanix.Data.ColumnDefinition[] { cd[0] }, Meldanix.Data.DbSpace.onbase_data);
			id[0].IsUnique = true;
			// Two-column index on distrequestnum then sequenceid; IsUnique is not set, unlike
			// emailqueueattach1.
			id[1] = new Meldanix.Data.IndexDefinition("emailqueueattach2", new Meldanix.Data.ColumnDefinition[] { cd[1], cd[2] }, Meldanix.Data.DbSpace.onbase_data);
			
				return new Meldanix.Data.TableDefinition("emailqueueattach", cd, id, Meldanix.Data.DbSpace.onbase_data, typeof(emailqueueattach), "dranerel");
		}
	}
}
