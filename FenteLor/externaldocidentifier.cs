using System;

namespace FenteLor
{
	/// Auto generated class for table externaldocidentifier

	/// This is a table that stores external identifier values for documents that exist in both
	/// OnBase and the external system.  For each external document identifier value, there is
	/// code consisting of a code namespace and a coded value (Raw Value).  For example, in some
	/// version of the HL7 FHIR specification this code might be DocumentReference.identifier.value
	/// or Condition.identifier.value.
	[Serializable]
	public sealed class externaldocidentifier : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Shared, non-serialized table definition; rebuilt per process from initTableDef.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _itemnum = FenteLor.Common.Default.ONBASE_DEFAULT_NUMBER;

		/// Unique identifier for OnBase Document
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

		private string _idvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// Value corresponding to the value within the Code Namespace (idsystem)
		public string idvalue
		{
			get
			{
				 return _idvalue; 
			}
			set
			{
				 setFieldIfDifferent(ref _idvalue, value, "idvalue"); 
			}
		}

		private string _idsystem = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// The namespace where the idvalue is defined.  This is typically a URL.  
		/// Example FHIR spec: http://hl7.org/fhir/v2/0203
		public string idsystem
		{
			get
			{
				 return _idsystem; 
			}
			set
			{
				 setFieldIfDifferent(ref _idsystem, value, "idsystem"); 
			}
		}

		private long _flags = FenteLor.Common.Default.ONBASE_DEFAULT_NUMBER;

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


		public externaldocidentifier()
		{
		}

		private static string _tableName = null;

		/// <summary>  Gets the name of the table. </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(externaldocidentifier).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._idvalue, Columns.IDVALUE);
				objectMapper.MapColumn(ref this._idsystem, Columns.IDSYSTEM);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			} );
		}

		/// <summary>
		/// Left empty because this table has no primary key; rows are located by itemnum or by the
		/// idvalue and idsystem pair.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static new Meldanix.Data.TableDefinition initTableDef()
		{
			// Index positions below depend on this order: 0 is itemnum, 1 is idvalue, 2 is
			// idsystem.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Number)
				{
					Property = "_itemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("idvalue", Meldanix.Data.DataType.Char, 80)
				{
					Property = "_idvalue",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("idsystem", Meldanix.Data.DataType.Char, 80)
				{
					Property = "_idsystem",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Number)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
			// Neither index is unique, so the same identifier value and namespace may be stored
			// more than once, and a document may have several identifiers. The second index lists
			// idvalue first, so lookups by idvalue can use it.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("externaldocidentifier1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.DATA),
				new Meldanix.Data.IndexDefinition("externaldocidentifier3", new Meldanix.Data.ColumnDefinition[]{columns[1], columns[2]}, Meldanix.Data.DbSpace.DATA),
			};
			return new Meldanix.Data.TableDefinition("externaldocidentifier", columns, indexes, Meldanix.Data.DbSpace.DATA, typeof(externaldocidentifier), "dranerel");
		}

		/// Contains definitions for columns on the table 'externaldocidentifier'</summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", externaldocidentifier._tableDef);

			public static readonly Meldanix.Data.CharColumn IDVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idvalue", externaldocidentifier._tableDef);

			public static readonly Meldanix.Data.CharColumn IDSYSTEM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idsystem", externaldocidentifier._tableDef);

			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", externaldocidentifier._tableDef);

			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
			{
				externaldocidentifier.Columns.ITEMNUM,
				externaldocidentifier.Columns.IDVALUE,
				externaldocidentifier.Columns.IDSYSTEM,
				externaldocidentifier.Columns.FLAGS});
		}

		/// Contains string constants for the columns. </summary>
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";

			public const string IDVALUE = "idvalue";

			public const string IDSYSTEM = "idsystem";

			public const string FLAGS = "flags";
		}
	}
}
