using System;
using System.Text.RegularExpressions;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using System.Globalization;

namespace FenteLor
{
	/// <summary>
	/// Dynamic Key Table Object
	/// </summary>
	public sealed class dyn_keytable : DynamicDualTableObject
	{
		private TableDefinition _tableDef;
		private long _instanceID;
		/// <summary>
		/// Bit in keytypeflags2 marking a synonym keyword, which adds an lcid column and a fixed
		/// set of indexes.
		/// </summary>
		private const long SYNONYM_KEYWORD = 0x100;
		private const long KEYTYPE_CHAR = 2;
		private const long KEYTYPE_CHAR_CASE_SENSITIVE = 12;
		/// <summary>
		/// Constructs the dynamic keytable object
		/// </summary>
		/// <param name="ktTable">Container for given keywordID</param>
		public dyn_keytable(IDataObjectContainer<keytypetable> ktTable)
		{
			Guard.VerifyArgumentNotNull(ktTable);
			setMembers(ktTable.DataObject);
		}

		/// <summary>
		/// Takes the row itself for callers that have no container. Both constructors end in
		/// setMembers.
		/// </summary>
		internal dyn_keytable(keytypetable keytypetable)
		{
			Guard.VerifyArgumentNotNull(keytypetable);
			setMembers(keytypetable);
		}

		private void setMembers(keytypetable keytypetable)
		{
			Guard.VerifyArgumentNotNull(keytypetable);

			_instanceID = keytypetable.keytypenum;

			_tableDef = initTableDef(keytypetable);
		}

		/// <summary>
		/// Returns the table definition for this dynamic schema object.
		/// This allows the object to be loaded and saved properly to
		/// the database.
		/// </summary>
		public override TableDefinition TableDefinition
		{
			get
			{
				return _tableDef;
			}
		}

		/// <summary>
		/// Returns the dynamic keygroup instance ID.
		/// </summary>
		public override long InstanceID
		{
			get
			{
				return _instanceID;
			}
		}

		/// <summary>
		/// Initializes the key table data definition
		/// </summary>
		/// <param name="ktTable">Keytype the key table is built for</param>
		/// <returns>A customized keytable TableDefinition</returns>
		private TableDefinition initTableDef(keytypetable ktTable)
		{
			// Only plain and case-sensitive text keywords have a key table. Other data types
			// return null, and callers must check for that.
			TableDefinition resultTD;

			switch (ktTable.datatype)
			{
				case KEYTYPE_CHAR:
					resultTD = TableDefinitionManager.GetTableDefinition<keytablechar>().Clone();
					break;
				case KEYTYPE_CHAR_CASE_SENSITIVE:
					resultTD = TableDefinitionManager.GetTableDefinition<keytablecharcs>().Clone();
					break;
				default:
					//Sanity check to let someone know when the keytable type is incorrect
					return null;
			}

			var tableCols = resultTD.Columns;
			var tableIndexes = resultTD.Indexes;

			//Initialize the ketable name
			var keyTableName = "keytable" + _instanceID.ToString(CultureInfo.InvariantCulture);
			// Gives the value column the keyword's own length. The cloned column array is changed
			// in place.
			for (int tableIndex = 0; tableIndex < tableCols.Length; tableIndex++)
			{
				ColumnDefinition colDef = tableCols[tableIndex];
				if ((string.Equals(colDef.ColumnName, "keyvaluechar") ||
					string.Equals(colDef.ColumnName, "keyvaluecharcs")) &&
					(colDef.DataType == DataType.String || colDef.DataType == DataType.StringCaseSensitive))
				{
					tableCols[tableIndex] = new ColumnDefinition(colDef.ColumnName, colDef.DataType, ktTable.keytypelen, colDef.Alias);
				}
			}

			//If the keytype is a synonym, it must have multiple indexes and we know what those
			//indexes must be.
			if ((ktTable.keytypeflags2 & SYNONYM_KEYWORD) == SYNONYM_KEYWORD)
			{
				//Add a column for holding lcids
				ColumnDefinition newCol = new ColumnDefinition("lcid", DataType.Integer, 0)
				{
					Property = "_lcid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				};
				ColumnDefinition[] extTableCols = new ColumnDefinition[tableCols.Length + 1];
				Array.Copy(tableCols, extTableCols, tableCols.Length);
				extTableCols[tableCols.Length] = newCol;
				tableCols = extTableCols;

				//Add an index on keywordID
				if (ktTable.datatype == KEYTYPE_CHAR)
				{
					IndexDefinition[] extTableIndexes = new IndexDefinition[]
					{
						new IndexDefinition(keyTableName + "1", new ColumnDefinition[] { tableCols[0] }, resultTD.DbSpace),
						new IndexDefinition(keyTableName + "3", new ColumnDefinition[] { tableCols[2] }, resultTD.DbSpace),
						new IndexDefinition(keyTableName + "4", new ColumnDefinition[] { tableCols[1], tableCols[0], tableCols[2] }, resultTD.DbSpace)
						{
							IsUnique = true
						}
					};
					tableIndexes = extTableIndexes;
				}
				else
				{
					//Give the template indexes names of their own for this keytable
					var csRegex = new Regex("[^0-9]"); //Find all non-digit characters
					for (int i = 0; i < tableIndexes.Length; i++)
					{
						var index = tableIndexes[i];
						index.IndexName = keyTableName + csRegex.Replace(index.IndexName, String.Empty);
					}
				}
			}
			else if (tableIndexes.Length != 0)
			{
				//find all digits in the index name and append them to the keyTableName
				var regex = new Regex("[^0-9]"); //Find all non-digit characters
				for (int i = 0; i < tableIndexes.Length; i++)
				{
					var index = tableIndexes[i];
					string suffix = regex.Replace(index.IndexName, String.Empty); //remove all but the digits

					index.IndexName = keyTableName + suffix;
				}
			}

			//Initialize the dynamic TableDefinition with the exact values for this keytype
			resultTD = new TableDefinition(keyTableName, tableCols, tableIndexes, resultTD.DbSpace, resultTD.DataObjectType, "dranerel");
			return resultTD;
		}

		/// <summary>
		/// Loads a given DataObject with some data elements.
		/// </summary>
		/// <param name="loader">IDataObjectLoader</param>
		public override void Load(IDataObjectLoader loader)
		{
		}
	}
}
