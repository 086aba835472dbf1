/*
 * Maps one row of the aidistingword table onto a data object. Its nine columns are all long
 * integers except distword, a string of up to 255 characters. initTableDef builds the table
 * definition once, when the class's static fields initialize, and everything else reads that one
 * object. GetTableDefinition returns it, the nested Columns class creates its typed column handles
 * from it, and InitializeColumns binds each handle to its backing field. Property setters send
 * every write through the base class's setFieldIfDifferent, together with the column name. No
 * column is primary, so SetMaxnumKey leaves the object unchanged.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#pragma warning disable 1591 // Disable "XML Comment not present" warnings
	[Serializable()]
	public sealed partial class aidistingword : global::Meldanix.Data.DataObject  
	{
		private long _aiformnum;
		/// <summary>
		/// Starts from the shared default string constant instead of null, while the long fields
		/// below start at zero.
		/// </summary>
		private string _distword = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _locationhorz;
		private long _locationvert;
		private long _variancehorz;
		private long _variancevert;
		private long _wordweight;
		private long _doccount;
		private long _otherdoccount;
		
		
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
		/// Each property reads its backing field directly. It hands writes to setFieldIfDifferent
		/// with the column name, spelled as in ColumnNames, Columns and initTableDef.
		/// </summary>
		public long aiformnum
		{
			get { return _aiformnum; }
			set { setFieldIfDifferent(ref _aiformnum, value, "aiformnum"); }
		}

		public string distword
		{
			get { return _distword; }
			set { setFieldIfDifferent(ref _distword, value, "distword"); }
		}

		public long locationhorz
		{
			get { return _locationhorz; }
			set { setFieldIfDifferent(ref _locationhorz, value, "locationhorz"); }
		}

		public long locationvert
		{
			get { return _locationvert; }
			set { setFieldIfDifferent(ref _locationvert, value, "locationvert"); }
		}

		public long variancehorz
		{
			get { return _variancehorz; }
			set { setFieldIfDifferent(ref _variancehorz, value, "variancehorz"); }
		}

		public long variancevert
		{
			get { return _variancevert; }
			set { setFieldIfDifferent(ref _variancevert, value, "variancevert"); }
		}

		public long wordweight
		{
			get { return _wordweight; }
			set { setFieldIfDifferent(ref _wordweight, value, "wordweight"); }
		}

		public long doccount
		{
			get { return _doccount; }
			set { setFieldIfDifferent(ref _doccount, value, "doccount"); }
		}

		public long otherdoccount
		{
			get { return _otherdoccount; }
			set { setFieldIfDifferent(ref _otherdoccount, value, "otherdoccount"); }
		}

		/// <summary>
		/// Plain string constants for the column names, usable where a compile-time constant is
		/// needed. Unlike Columns, they do not touch _tableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string AIFORMNUM = "aiformnum";
			public const string DISTWORD = "distword";
			public const string LOCATIONHORZ = "locationhorz";
			public const string LOCATIONVERT = "locationvert";
			public const string VARIANCEHORZ = "variancehorz";
			public const string VARIANCEVERT = "variancevert";
			public const string WORDWEIGHT = "wordweight";
			public const string DOCCOUNT = "doccount";
			public const string OTHERDOCCOUNT = "otherdoccount";
		}

		/// <summary>
		/// Every handle is created from _tableDef. The first use of this nested class reads
		/// aidistingword._tableDef, which makes the outer class initialize its static fields first,
		/// so the definition exists before any handle is built.
		/// </summary>
		public static class Columns
		{
			public readonly static global::Meldanix.Data.IntegerColumn AIFORMNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("aiformnum", _tableDef);
			public readonly static global::Meldanix.Data.CharColumn DISTWORD = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("distword", _tableDef);
			public readonly static global::Meldanix.Data.IntegerColumn LOCATIONHORZ = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("locationhorz", _tableDef);
			public readonly static global::Meldanix.Data.IntegerColumn LOCATIONVERT = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("locationvert", _tableDef);
			public readonly static global::Meldanix.Data.IntegerColumn VARIANCEHORZ = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("variancehorz", _tableDef);
			public readonly static global::Meldanix.Data.IntegerColumn VARIANCEVERT = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("variancevert", _tableDef);
			public readonly static global::Meldanix.Data.IntegerColumn WORDWEIGHT = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("wordweight", _tableDef);
			public readonly static global::Meldanix.Data.IntegerColumn DOCCOUNT = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("doccount", _tableDef);
			public readonly static global::Meldanix.Data.IntegerColumn OTHERDOCCOUNT = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("otherdoccount", _tableDef);
			
			/// <summary>
			/// All is declared after the nine handles because static initializers run in text
			/// order; declared earlier, it would be built from null entries. It lists the columns
			/// in the same order as initTableDef.
			/// </summary>
			public readonly static global::Meldanix.Data.AllColumns All = DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { AIFORMNUM, DISTWORD, LOCATIONHORZ, LOCATIONVERT, VARIANCEHORZ, VARIANCEVERT, WORDWEIGHT, DOCCOUNT, OTHERDOCCOUNT });
		}

		/// <summary>
		/// Returns the table name for the class.
		/// </summary>
		public static string TableName { 
			get
			{
				// Computed on first read and then cached. typeof(aidistingword).Name gives
				// "aidistingword", the same string initTableDef passes to TableDefinition.
				// Renaming the class would change this value but not that literal.
				if (_tableName == null)
				{
					_tableName = typeof (aidistingword).Name;
				}
				return _tableName;
			} 
		}
		private static string _tableName;

		/// <summary>
		/// Registers a map action instead of mapping at once. The lambda runs when the builder
		/// invokes it, and it passes each backing field by reference, so the mapper can read or
		/// assign it without going through the property setters.
		/// </summary>
		protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
		{		
			builder
				.SetMapAction(objectMapper =>
				{
// One call per column, in the same order as the column definitions. A new column needs a field, a
// property, a ColumnNames entry, a Columns handle, a MapColumn call here and a ColumnDefinition.
objectMapper.MapColumn(ref _aiformnum, Columns.AIFORMNUM);
objectMapper.MapColumn(ref _distword, Columns.DISTWORD);
objectMapper.MapColumn(ref _locationhorz, Columns.LOCATIONHORZ);
objectMapper.MapColumn(ref _locationvert, Columns.LOCATIONVERT);
objectMapper.MapColumn(ref _variancehorz, Columns.VARIANCEHORZ);
objectMapper.MapColumn(ref _variancevert, Columns.VARIANCEVERT);
objectMapper.MapColumn(ref _wordweight, Columns.WORDWEIGHT);
objectMapper.MapColumn(ref _doccount, Columns.DOCCOUNT);
objectMapper.MapColumn(ref _otherdoccount, Columns.OTHERDOCCOUNT);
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
			// Reports that this type does not use a custom key scheme; with no primary column,
			// there is no key for SetMaxnumKey to fill.
			get { return false; }
		}
		
		/// <summary>
		/// Builds the schema from nine ColumnDefinitions in field order and one index. It then
		/// creates the TableDefinition that ties them to DbSpace.AutomatedIndexing and to this
		/// type.
		/// </summary>
		internal static global::Meldanix.Data.TableDefinition initTableDef()
		{
global::Meldanix.Data.ColumnDefinition[] columnDefinitions = new global::Meldanix.Data.ColumnDefinition[9];
columnDefinitions[0] = new global::Meldanix.Data.ColumnDefinition("aiformnum",global::Meldanix.Data.DataType.LGVC);
// Property names the backing field as a string, so renaming a field needs this string changed by
// hand.
columnDefinitions[0].Property = "_aiformnum";
// No column in this table is primary or identity, and every MaxNumKey is 0, which matches the
// empty SetMaxnumKey.
columnDefinitions[0].IsPrimary = false;
columnDefinitions[0].IsIdentity = false;
columnDefinitions[0].MaxNumKey = 0;
// distword is the only text column, with a length of 255. The other columns use DataType.LGVC for
// the long fields they map.
columnDefinitions[1] = new global::Meldanix.Data.ColumnDefinition("distword",global::Meldanix.Data.DataType.STR ,255);
columnDefinitions[1].Property = "_distword";
columnDefinitions[1].IsPrimary = false;
columnDefinitions[1].IsIdentity = false;
columnDefinitions[1].MaxNumKey = 0;
columnDefinitions[2] = new global::Meldanix.Data.ColumnDefinition("locationhorz",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[2].Property = "_locationhorz";
columnDefinitions[2].IsPrimary = false;
columnDefinitions[2].IsIdentity = false;
columnDefinitions[2].MaxNumKey = 0;
columnDefinitions[3] = new global::Meldanix.Data.ColumnDefinition("locationvert",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[3].Property = "_locationvert";
columnDefinitions[3].IsPrimary = false;
columnDefinitions[3].IsIdentity = false;
columnDefinitions[3].MaxNumKey = 0;
columnDefinitions[4] = new global::Meldanix.Data.ColumnDefinition("variancehorz",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[4].Property = "_variancehorz";
columnDefinitions[4].IsPrimary = false;
columnDefinitions[4].IsIdentity = false;
columnDefinitions[4].MaxNumKey = 0;
columnDefinitions[5] = new global::Meldanix.Data.ColumnDefinition("variancevert",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[5].Property = "_variancevert";
columnDefinitions[5].IsPrimary = false;
columnDefinitions[5].IsIdentity = false;
columnDefinitions[5].MaxNumKey = 0;
columnDefinitions[6] = new global::Meldanix.Data.ColumnDefinition("wordweight",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[6].Property = "_wordweight";
columnDefinitions[6].IsPrimary = false;
columnDefinitions[6].IsIdentity = false;
columnDefinitions[6].MaxNumKey = 0;
columnDefinitions[7] = new global::Meldanix.Data.ColumnDefinition("doccount",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[7].Property = "_doccount";
columnDefinitions[7].IsPrimary = false;
columnDefinitions[7].IsIdentity = false;
columnDefinitions[7].MaxNumKey = 0;
columnDefinitions[8] = new global::Meldanix.Data.ColumnDefinition("otherdoccount",global::Meldanix.Data.DataType.LGVC);
columnDefinitions[8].Property = "_otherdoccount";
columnDefinitions[8].IsPrimary = false;
columnDefinitions[8].IsIdentity = false;
columnDefinitions[8].MaxNumKey = 0;
// The single index, aidistingword1, covers aiformnum alone. IsUnique is not set on it, whereas
// aierpsystems sets it on its own index.
global::Meldanix.Data.IndexDefinition[] indexDefinitions = new global::Meldanix.Data.IndexDefinition[1];
indexDefinitions[0] = new global::Meldanix.Data.IndexDefinition("aidistingword1",new global::Meldanix.Data.ColumnDefinition[]{columnDefinitions[0]}, global::Meldanix.Data.DbSpace.AutomatedIndexing);
global::Meldanix.Data.TableDefinition tableDef = new global::Meldanix.Data.TableDefinition("aidistingword",columnDefinitions,indexDefinitions, global::Meldanix.Data.DbSpace.AutomatedIndexing,typeof (aidistingword), "dranerel");
return (tableDef);
		}

		/// <summary>
		/// Set up once when the type's static fields initialize and shared by every instance.
		/// GetTableDefinition and the Columns handles both read this one object.
		/// </summary>
		[NonSerialized()] 
		private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
	}
}
#pragma warning restore 1591
