using Meldanix.Data.Query;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
	/// <summary>
	/// Holds the alias and then <see cref="TableDefinition"/> instance that
	/// represents the aliased table.
	/// </summary>
	internal class AliasedTable
	{
		internal AliasedTable(TableDefinition tableDefinition)
		{
			Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));
			TableDefinition = tableDefinition;
		}

		internal TableDefinition TableDefinition { get; }

		private string _alias;
		internal string Alias
		{
			get => _alias;
			// Aliases are stored in lower case, so lookups by alias ignore case.
			set => _alias = value?.ToLowerInvariant();
		}

		internal bool UseDefaultAlias { get; set; }

		internal bool IsInlineView { get; set; }
	}
}
