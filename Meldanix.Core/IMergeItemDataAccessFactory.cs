using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Collections.Immutable;

/// <summary>
/// Represents an object used to create instances of <see cref="IMergeItemDataAccess"/>.
/// </summary>
public interface IMergeItemDataAccessFactory {
	/// <summary>
	/// Creates an instance of <see cref="IMergeItemDataAccess"/> for the specified data source.
	/// </summary>
	/// <param name="dataSourceName">The name of a Data Source that is configured in OnBase.</param>
	/// <returns>An instance of <see cref="IMergeItemDataAccess"/>.</returns>
	IMergeItemDataAccess Create(string dataSourceName);
}
