/*
 * Maps one row of the aierpsystems table onto a data object with long, string and DateTime fields,
 * keyed by the primary column aierpnum. initTableDef builds the table definition once, when the
 * static fields initialize. GetTableDefinition returns it, the nested Columns class creates typed
 * handles from it, and InitializeColumns binds each handle to its backing field by reference.
 * Property writes go through setFieldIfDifferent with the column name. SetMaxnumKey fills aierpnum
 * from KeyGenerator only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#pragma warning disable 1591 // Disable "XML Comment not present" warnings
	[Serializable()]
	public sealed partial class aierpsystems : global::Meldanix.Data.DataObject  
	{
		/// <summary>
		/// Zero, the starting value, is what SetMaxnumKey reads as "no key yet."
		/// </summary>
		private long _aierpnum;
		private long _institution;
		/// <summary>
		/// The string fields and updatetimestamp start from the shared default constants instead of
		/// null; the long fields start at zero.
		/// </summary>
		private string _aierpname = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _ailayoutupdate;
		private string _aggregateguid = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private DateTime _updatetimestamp = global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _aicapconfignum;
		
		
		/// <summary>
		/// Retrieves the <see cref="T:Meldanix.Data.TableDefinition"/> from the private static field <see cref="_tableDef"/>.
		/// </summary>
		/// <remarks>
		/// This is the primary internal mechanism for retireving the <see cref="T:Meldanix.Data.TableDefinition"/> associated with this <see cref="T:Meldanix.Data.DataObject"/> class through the protected <see cref="P:Meldanix.Data.DataObject.TableDefinition"/> property.
		/// </remarks>
		protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Writes pass through setFieldIfDifferent with the column name. Setting aierpnum to a
		/// non-zero value before SetMaxnumKey runs keeps the generator from assigning one.
		/// </summary>
		public long aierpnum
		{
			get { return _aierpnum; }
			set { setFieldIfDifferent(ref _aierpnum, value, "aierpnum"); }
		}

		public long institution
		{
			get { return _institution; }
			set { setFieldIfDifferent(ref _institution, value, "institution"); }
		}

		public string aierpname
		{
			get { return _aierpname; }
			set { setFieldIfDifferent(ref _aierpname, value, "aierpname"); }
		}

		public long ailayoutupdate
		{
			get { return _ailayoutupdate; }
			set { setFieldIfDifferent(ref _ailayoutupdate, value, "ailayoutupdate"); }
		}

		public string aggregateguid
		{
			get { return _aggregateguid; }
			set { setFieldIfDifferent(ref _aggregateguid, value, "aggregateguid"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		public DateTime updatetimestamp
		{
			get { return _updatetimestamp; }
			set { setFieldIfDifferent(ref _updatetimestamp, value, "updatetimestamp"); }
		}

		public long aicapconfignum
		{
			get { return _aicapconfignum; }
			set { setFieldIfDifferent(ref _aicapconfignum, value, "aicapconfignum"); }
		}

		public static class ColumnNames
		{
			public const string AIERPNUM = "aierpnum";
			public const string INSTITUTION = "institution";
			public const string AIERPNAME = "aierpname";
			public const string AILAYOUTUPDATE = "ailayoutupdate";
			public const string AGGREGATEGUID = "aggregateguid";
			public const string FLAGS = "flags";
			public const string UPDATETIMESTAMP = "updatetimestamp";
			public const string AICAPCONFIGNUM = "aicapconfignum";
		}

		/// <summary>
		/// Handles are created from _tableDef, so the first use of this nested class makes
		/// aierpsystems initialize _tableDef first. All is declared last because static
		/// initializers run in text order, and any handle declared after it would still be null.
		/// </summary>
		public static class Columns
		{
			public readonly static global::Meldanix.Data.IntegerColumn AIERPNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("aierpnum", _tableDef);
			public readonly static global::Meldanix.Data.IntegerColumn INSTITUTION = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("institution", _tableDef);
			public readonly static global::Meldanix.Data.CharColumn AIERPNAME = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("aierpname", _tableDef);
			public readonly static global::Meldanix.Data.IntegerColumn AILAYOUTUPDATE = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("ailayoutupdate", _tableDef);
			public readonly static global::Meldanix.Data.CharColumn AGGREGATEGUID = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("aggregateguid", _tableDef);
			public readonly static global::Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public readonly static global::Meldanix.Data.DateTimeColumn UPDATETIMESTAMP = DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("updatetimestamp", _tableDef);
			public readonly static global::Meldanix.Data.IntegerColumn AICAPCONFIGNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("aicapconfignum", _tableDef);
			
			public readonly static global::Meldanix.Data.AllColumns All = DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { AIERPNUM, INSTITUTION, AIERPNAME, AILAYOUTUPDATE, AGGREGATEGUID, FLAGS, UPDATETIMESTAMP, AICAPCONFIGNUM });
		}

		/// <summary>
		/// Returns the table name for the class.
		/// </summary>
		public static string TableName { 
			get
			{
				// Cached on first read. typeof(aierpsystems).Name yields "aierpsystems", matching
				// the name given to TableDefinition in initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof (aierpsystems).Name;
				}
				return _tableName;
			} 
		}
		private static string _tableName;

		/// <summary>
		/// Registers a lambda that maps the eight fields by reference, in column-definition order,
		/// without going through the property setters.
		/// </summary>
		protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
		{		
			builder
				.SetMapAction(objectMapper =>
				{
objectMapper.MapColumn(ref _aierpnum, Columns.AIERPNUM);
objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
objectMapper.MapColumn(ref _aierpname, Columns.AIERPNAME);
objectMapper.MapColumn(ref _ailayoutupdate, Columns.AILAYOUTUPDATE);
objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
objectMapper.MapColumn(ref _flags, Columns.FLAGS);
objectMapper.MapColumn(ref _updatetimestamp, Columns.UPDATETIMESTAMP);
objectMapper.MapColumn(ref _aicapconfignum, Columns.AICAPCONFIGNUM);
				});
	}

		/// <summary>
		/// Update the value of the next free num in the MAXNUM table, if needed
		/// </summary>
		/// <param name="dataSourceName">Data source name for the MAXNUM table to update (used only in some cases)</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is read as "no key assigned." For example, a new object with aierpnum 0 gets
			// the value GenerateLegacyKey returns for dataSourceName. An object already holding 15
			// keeps 15 and the generator is not called, so once a non-zero key is set, later calls
			// leave it alone.
			if ((aierpnum== (default(long))))
			{
				// The result is assigned through the aierpnum property, so it passes through
				// setFieldIfDifferent like any other write.
				aierpnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AutomatedIndexingEnterpriseResourcePlanningNum);
			}
		}

		/// <summary>
		/// Indicates whether this DataObject will use non-standard key generation (custom GetKey implementation, GUIDs, etc.).
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		/// <summary>
		/// Builds the schema from eight column definitions in field order and a unique index on the
		/// key column. It then creates the TableDefinition that binds them to
		/// DbSpace.AutomatedIndexing and to this type.
		/// </summary>
		internal static global::Meldanix.Data.TableDefinition initTableDef()
		{
global::Meldanix.Data.ColumnDefinition[] columnDefinitions = new global::Meldanix.Data.ColumnDefinition[8];
columnDefinitions[0] = new global::Meldanix.Data.ColumnDefinition("aierpnum",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[0].Property = "_aierpnum";
// aierpnum is the only primary column and the only one with a non-zero MaxNumKey. Every other
// column sets IsPrimary to false and MaxNumKey to 0.
columnDefinitions[0].IsPrimary = true;
columnDefinitions[0].IsIdentity = false;
columnDefinitions[0].MaxNumKey = 993;
columnDefinitions[1] = new global::Meldanix.Data.ColumnDefinition("institution",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[1].Property = "_institution";
columnDefinitions[1].IsPrimary = false;
columnDefinitions[1].IsIdentity = false;
columnDefinitions[1].MaxNumKey = 0;
// aierpname allows up to 255 characters.
columnDefinitions[2] = new global::Meldanix.Data.ColumnDefinition("aierpname",global::Meldanix.Data.DataType.STR ,255);
columnDefinitions[2].Property = "_aierpname";
columnDefinitions[2].IsPrimary = false;
columnDefinitions[2].IsIdentity = false;
columnDefinitions[2].MaxNumKey = 0;
columnDefinitions[3] = new global::Meldanix.Data.ColumnDefinition("ailayoutupdate",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[3].Property = "_ailayoutupdate";
columnDefinitions[3].IsPrimary = false;
columnDefinitions[3].IsIdentity = false;
columnDefinitions[3].MaxNumKey = 0;
// aggregateguid allows up to 50 characters, shorter than aierpname.
columnDefinitions[4] = new global::Meldanix.Data.ColumnDefinition("aggregateguid",global::Meldanix.Data.DataType.STR , 50);
columnDefinitions[4].Property = "_aggregateguid";
columnDefinitions[4].IsPrimary = false;
columnDefinitions[4].IsIdentity = false;
columnDefinitions[4].MaxNumKey = 0;
columnDefinitions[5] = new global::Meldanix.Data.ColumnDefinition("flags",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[5].Property = "_flags";
columnDefinitions[5].IsPrimary = false;
columnDefinitions[5].IsIdentity = false;
columnDefinitions[5].MaxNumKey = 0;
// updatetimestamp is the only LDATE column, and it maps to the DateTime field.
columnDefinitions[6] = new global::Meldanix.Data.ColumnDefinition("updatetimestamp",global::Meldanix.Data.DataType.LDATE);
columnDefinitions[6].Property = "_updatetimestamp";
columnDefinitions[6].IsPrimary = false;
columnDefinitions[6].IsIdentity = false;
columnDefinitions[6].MaxNumKey = 0;
columnDefinitions[7] = new global::Meldanix.Data.ColumnDefinition("aicapconfignum",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[7].Property = "_aicapconfignum";
columnDefinitions[7].IsPrimary = false;
columnDefinitions[7].IsIdentity = false;
columnDefinitions[7].MaxNumKey = 0;
global::Meldanix.Data.IndexDefinition[] indexDefinitions = new global::Meldanix.Data.IndexDefinition[1];
// The single index, aierpsystems1, covers only aierpnum.
indexDefinitions[0] = new global::Meldanix.Data.IndexDefinition("aierpsystems1",new global::Meldanix.Data.ColumnDefinition[]{columnDefinitions[0]}, global::Meldanix.Data.DbSpace.AutomatedIndexing);
// Marking the index unique means the definition requires distinct aierpnum values.
indexDefinitions[0].IsUnique = true;
global::Meldanix.Data.TableDefinition tableDef = new global::Meldanix.Data.TableDefinition("aierpsystems",columnDefinitions,indexDefinitions, global::Meldanix.Data.DbSpace.AutomatedIndexing,typeof (aierpsystems), "dranerel");
return (tableDef);
		}

		/// <summary>
		/// Built once when the static fields initialize, and shared by every instance and by the
		/// Columns handles.
		/// </summary>
		[NonSerialized()] 
		private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
	}
}
#pragma warning restore 1591
