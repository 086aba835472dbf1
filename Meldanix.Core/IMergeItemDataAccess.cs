using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Collections.Immutable;
using Meldanix.Core;

/// <summary>
/// Represents an object that can retrieve instances of <see cref="MergeItemList"/>.
/// </summary>
public interface IMergeItemDataAccess {
	/// <summary>
	/// Gets a list of items that are configured in an OnBase data source for merge.
	/// </summary>
	/// <returns>A <see cref="MergeItemList"/>.</returns>
	MergeItemList GetAllMergeItems();
}
