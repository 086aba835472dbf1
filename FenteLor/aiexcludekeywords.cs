using System;
using Meldanix.Data;

namespace FenteLor
{
	#pragma warning disable 1591 // Disable "XML Comment not present" warnings
	[Serializable()]
	public sealed partial class aiexcludekeywords : global::Meldanix.Data.DataObject  
	{
		/// <summary>
		/// These two fields together form the unique index, so the pair, not either value alone,
		/// identifies a row.
		/// </summary>
		private long _keytypenum;
		/// <summary>
		/// Starts at the shared default string rather than null.
		/// </summary>
		private string _excludedtext = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		
		/// <summary>
		/// Retrieves the <see cref="T:Meldanix.Data.TableDefinition"/> from the private static field <see cref="_tableDef"/>.
		/// </summary>
		/// <remarks>
		/// This is the primary internal mechanism for retireving the <see cref="T:Meldanix.Data.TableDefinition"/> associated with this <see cref="T:Meldanix.Data.DataObject"/> class through the protected <see cref="P:Meldanix.Data.DataObject.TableDefinition"/> property.
		/// </remarks>
		protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Returns the shared static definition used by every instance.
			return _tableDef;
		}

		public long keytypenum
		{
			get { return _keytypenum; }
			set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
		}

		public string excludedtext
		{
			get { return _excludedtext; }
			set { setFieldIfDifferent(ref _excludedtext, value, "excludedtext"); }
		}

		public static class ColumnNames
		{
			public const string KEYTYPENUM = "keytypenum";
			public const string EXCLUDEDTEXT = "excludedtext";
		}

		/// <summary>
		/// Built on first use. The reference to _tableDef makes the outer static initializer run
		/// first.
		/// </summary>
		public static class Columns
		{
			public readonly static global::Meldanix.Data.IntegerColumn KEYTYPENUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
			public readonly static global::Meldanix.Data.CharColumn EXCLUDEDTEXT = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("excludedtext", _tableDef);
			
			public readonly static global::Meldanix.Data.AllColumns All = DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { KEYTYPENUM, EXCLUDEDTEXT });
		}

		/// <summary>
		/// Returns the table name for the class.
		/// </summary>
		public static string TableName { 
			get
			{
				// Lazily taken from the class name. It must stay equal to the "aiexcludekeywords"
				// string in initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof (aiexcludekeywords).Name;
				}
				return _tableName;
			} 
		}
		private static string _tableName;

		protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
		{		
			builder
				.SetMapAction(objectMapper =>
				{
objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
objectMapper.MapColumn(ref _excludedtext, Columns.EXCLUDEDTEXT);
				});
	}

		/// <summary>
		/// Update the value of the next free num in the MAXNUM table, if needed
		/// </summary>
		/// <param name="dataSourceName">Data source name for the MAXNUM table to update (used only in some cases)</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Nothing to do here.
		}

		/// <summary>
		/// Indicates whether this DataObject will use non-standard key generation (custom GetKey implementation, GUIDs, etc.).
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		internal static global::Meldanix.Data.TableDefinition initTableDef()
		{
global::Meldanix.Data.ColumnDefinition[] columnDefinitions = new global::Meldanix.Data.ColumnDefinition[2];
columnDefinitions[0] = new global::Meldanix.Data.ColumnDefinition("keytypenum",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[0].Property = "_keytypenum";
// Neither column is primary, so the unique index below is the only guard against duplicate rows.
columnDefinitions[0].IsPrimary = false;
columnDefinitions[0].IsIdentity = false;
columnDefinitions[0].MaxNumKey = 0;
// excludedtext is a string column 255 wide.
columnDefinitions[1] = new global::Meldanix.Data.ColumnDefinition("excludedtext",global::Meldanix.Data.DataType.STR ,255);
columnDefinitions[1].Property = "_excludedtext";
columnDefinitions[1].IsPrimary = false;
columnDefinitions[1].IsIdentity = false;
columnDefinitions[1].MaxNumKey = 0;
global::Meldanix.Data.IndexDefinition[] indexDefinitions = new global::Meldanix.Data.IndexDefinition[1];
// The index covers keytypenum and excludedtext in that order.
indexDefinitions[0] = new global::Meldanix.Data.IndexDefinition("aiexcludekeywords1",new global::Meldanix.Data.ColumnDefinition[]{columnDefinitions[0], columnDefinitions[1]}, global::Meldanix.Data.DbSpace.AutomatedIndexing);
// Being unique, the index refuses the same excluded text twice for one keytypenum. The same text
// under a different keytypenum is allowed.
indexDefinitions[0].IsUnique = true;
global::Meldanix.Data.TableDefinition tableDef = new global::Meldanix.Data.TableDefinition("aiexcludekeywords",columnDefinitions,indexDefinitions, global::Meldanix.Data.DbSpace.AutomatedIndexing,typeof (aiexcludekeywords), "dranerel");
return (tableDef);
		}

		[NonSerialized()] 
		private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
	}
}
#pragma warning restore 1591
