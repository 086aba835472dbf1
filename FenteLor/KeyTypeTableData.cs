using System.Collections.Generic;

namespace FenteLor
{
	/// <summary>
	/// The keytypetable rows of the system keyword types that database creation builds keyword
	/// tables for. No file of the code gives these rows, so the list holds none; rows added here
	/// get their key item, folder key and key table from <see cref="FenteLor.DynamicDataObjectsBuilders.KeyWordBuilder"/>.
	/// </summary>
	internal static class KeyTypeTableData
	{
		/// <summary>
		/// A new list of the default system keyword types on each call, since the builder and
		/// creation set numbers on the rows.
		/// </summary>
		internal static List<keytypetable> GetDefaultSystemData()
		{
			return new List<keytypetable>();
		}
	}
}
