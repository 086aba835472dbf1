using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using System.Globalization;

namespace FenteLor
{
	/// <summary>
	/// Dynamic AutofillKeyset Object
	/// </summary>
	public sealed class dyn_autofillkeyset : DynamicDataObject
	{
		private TableDefinition _tableDef;

		/// <summary>
		/// Used when keytypelen is zero or negative.
		/// </summary>
		private const long DEFAULT_KEYTYPE_LENGTH = 25;
		/// <summary>
		/// Bit in keywordset.flags that adds the ks54 column and a two-column index.
		/// </summary>
		private const long INSTITUTIONAL = 0x01;

		/// <summary>
		/// Returns the table definition for this dynamic schema object.
		/// This allows the object to be loaded and
		/// saved properly to the database
		/// </summary>
		public override TableDefinition TableDefinition
		{
			get
			{
				return _tableDef;
			}
		}

		/// <summary>
		/// Constructs the dynamic AutofillKeyset object
		/// </summary>
		/// <param name="afks">Container for keywordset matching given type ID</param>
		/// <param name="keytypes">Keytype cabinet based on the given keywordset</param>
		public dyn_autofillkeyset(IDataObjectContainer<keywordset> afks, IDataObjectContainer<keytypetable>[] keytypes)
		{
			Guard.VerifyArgumentNotNull(afks);
			Guard.VerifyArgumentNotNull(keytypes);

			_tableDef = initTableDef(afks.DataObject, keytypes);
		}

		/// <summary>
		/// Constructs the table definition with the given keyword fields within keywordset and the
		/// dynamically generated keytype keysetnum
		/// </summary>
		/// <param name="ksTable">The keywordset table</param>
		/// <param name="keytypes">Keytype cabinet based on the given keywordset</param>
		/// <returns>The TableDefinition of the given keywordset</returns>
		private TableDefinition initTableDef(keywordset ksTable, IDataObjectContainer<keytypetable>[] keytypes)
		{
			String tableName;
			TableDefinition resultTD;
			IndexDefinition newIndex;
			ColumnDefinition newCol;

			var cols = new List<ColumnDefinition>();
			var inds = new List<IndexDefinition>();

			string keysettablenum = ksTable.keysettablenum.ToString(CultureInfo.InvariantCulture);
			// Make sure that we're reading a generic keyset (iskeytypegroup is 0)
			if (ksTable.iskeytypegroup != 0)
			{
				throw new InvalidOperationException("DataObject must be a keywordset object where iskeytypegroup equals 0");
			}

			// The first keyword supplies the indexed column, so the list must not be empty.
			if (keytypes.Length == 0)
			{
				throw new InvalidOperationException("Keyword list must not be empty");
			}

			//Create the keyset table name
			resultTD = TableDefinitionManager.GetTableDefinition<keysetdata>().Clone();
			tableName = resultTD.TableName + keysettablenum;

			cols.AddRange(resultTD.Columns);

			//Create the columns
			for (int i = 0; i < keytypes.Length; i++)
			{
				var keytype = keytypes[i].DataObject;
				long keytypeLen = keytype.keytypelen > 0 ? keytype.keytypelen : DEFAULT_KEYTYPE_LENGTH;

				newCol = new ColumnDefinition("ks" + keytype.keytypenum.ToString(CultureInfo.InvariantCulture), DataType.String, keytypeLen) { Property = "_ks" + keytype.keytypenum.ToString(CultureInfo.InvariantCulture), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
				cols.Add(newCol);
			}

			//Make the first column an index
			var indexCol = new ColumnDefinition("ks" + keytypes[0].DataObject.keytypenum.ToString(CultureInfo.InvariantCulture), DataType.String, keytypes[0].DataObject.keytypelen > 0 ? keytypes[0].DataObject.keytypelen : DEFAULT_KEYTYPE_LENGTH);

			//Tag the keysetnum to the index name
			resultTD.Indexes[0].IndexName = resultTD.Indexes[0].IndexName.Insert(resultTD.Indexes[0].IndexName.IndexOf('_'), keysettablenum); ;

			//If the keyset is institutional
			if ((ksTable.flags & INSTITUTIONAL) == INSTITUTIONAL)
			{
				newCol = new ColumnDefinition("ks54", DataType.Integer, 0);
				cols.Add(newCol);

				//create a multi-column index with indexCol and ks54
				newIndex = new IndexDefinition(tableName + "_3", new[] { indexCol, newCol }, resultTD.Indexes[0].DbSpace);
			}
			else
			{
				//create a single column index with indexCol
				newIndex = new IndexDefinition("A" + tableName, new[] { indexCol }, resultTD.Indexes[0].DbSpace);
			}

			inds.Add(newIndex);

			ColumnDefinition usageCountCol = new ColumnDefinition("usagecount", DataType.Integer) { Property = "_usagecount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			cols.Add(usageCountCol);

			// Only the new index and the template's first index are kept, with the new one first.
			// The table is always placed in QPWork, not in the template's space.
			return new TableDefinition(tableName, cols.ToArray(), new[] { newIndex, resultTD.Indexes[0] }, DbSpace.QPWork, null, "dranerel");
		}
	}
}
