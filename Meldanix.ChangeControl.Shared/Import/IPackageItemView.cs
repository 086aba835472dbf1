using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.Import
{
    /// <summary>
    /// Provides access to a package with information about the items being imported.
    /// </summary>
    public interface IPackageItemView : IPackageDocumentView
    {
        /// <summary>
        /// All type instances
        /// </summary>
        IEnumerable<TypeInstance> TypeInstances { get; }

        /// <summary>
        /// Provides the ability to get a target table from the package to get all instances from.
        /// </summary>
        /// <param name="tableName">The table to get the PackageRows for.</param>
        /// <returns>The collection of <see cref="PackageRow"/> objects associated with the given table.</returns>
        IEnumerable<PackageRow> GetTable(string tableName);

        /// <summary>
        /// Gets the type instance for the given GUID.
        /// </summary>
        /// <param name="guid">The GUID to look up.</param>
        /// <returns>The TypeInstance.</returns>
        TypeInstance GetTypeInstance(Guid guid);

        /// <summary>
        /// Gets the type instance for the given GUID.
        /// </summary>
        /// <param name="guid">The GUID to look up.</param>
        /// <returns>The TypeInstance.</returns>
        Maybe<TypeInstance> GetTypeInstanceForGuid(Guid guid);

        /// <summary>
        /// Gets the instance for the given unique identifier.  If the given value belongs to a PRIMARYKEY or UNIQUEKEY,
        /// the result is not guaranteed.
        /// </summary>
        /// <param name="tableName">The table name.</param>
        /// <param name="id">The value to look for in the id column.</param>
        /// <returns>The TypeInstance for the GUID</returns>
        Maybe<TypeInstance> GetTypeInstanceForId(string tableName, string id);

        /// <summary>
        /// Gets a TypeInstance for a given source ID.  This ID should be the actual ID in the source database, and will only work if
        /// the given package layout is for a system with enough fidelity in data to use this method.
        /// </summary>
        /// <param name="tableName">The name of the table found in the source database</param>
        /// <param name="idValue">The ID for that object within that source table.</param>
        /// <param name="instance">The instance associated with the table + lookup pair.</param>
        /// <returns>When found, true; otherwise, false.</returns>
        bool TryGetTypeInstanceForSourceId(string tableName, long idValue, out TypeInstance instance);

        /// <summary>
        /// Determines if a package has a migration item type registered for the given source ID and
        /// table.
        /// </summary>
        /// <param name="tableName">The name of the source table.</param>
        /// <param name="idValue">The id for the given record within the source table.</param>
        /// <param name="instance">The instance associated with the specific source data.</param>
        /// <returns>True if found; otherwise, false.</returns>
        bool TryGetTypeInstanceForSourceId(string tableName, string idValue, out TypeInstance instance);

        /// <summary>
        /// Determines if a package has a migration item type registered for the given source ID and
        /// enum.
        /// </summary>
        /// <param name="type">The type of the enum to resolve.</param>
        /// <param name="idValue">The ID for that enum within that type.</param>
        /// <param name="instance">The instance associated with the specific source data.</param>
        /// <returns>True if found; otherwise, false.</returns>
        bool TryGetTypeInstanceForSourceId(MigrationItemType type, string idValue, out TypeInstance instance);

        /// <summary>
        /// Gets the <see cref="MigrationItemType"/> for the given reference.
        /// </summary>
        /// <param name="tableName">The table name.</param>
        /// <param name="columnName">The column to check</param>
        /// <param name="idValue">The value</param>
        /// <returns>The type definition.</returns>
        IEnumerable<TypeInstance> GetMatchingInstances(string tableName, string columnName, string idValue);

        /// <summary>
        /// Gets the <see cref="MigrationItemType"/> for the given reference.
        /// </summary>
        /// <param name="id">The identifier to search for.</param>
        /// <returns>The type definition.</returns>
        IEnumerable<TypeInstance> GetMatchingInstances(ObjectIdentifier id);

        /// <summary>
        /// Gets the rows that match the given object id.
        /// </summary>
        /// <param name="identifier">The identifier to get rows for.</param>
        /// <returns>The list of rows with a matching identifier.</returns>
        IEnumerable<PackageRow> GetMatchingObjects(ObjectIdentifier identifier);

        /// <summary>
        /// Gets the rows that match the given object id.
        /// </summary>
        /// <param name="tableName">The table to search in.</param>
        /// <param name="columnName">The column to search in.</param>
        /// <param name="columnValue">The value to search for.</param>
        /// <returns>The list of rows with a matching identifier.</returns>
        IEnumerable<PackageRow> GetMatchingObjects(string tableName, string columnName, string columnValue);

        /// <summary>
        /// Gets the row with the given guid.  If the row is not present in the package, null is returned.
        /// </summary>
        /// <param name="objectGuid">The guid to get.</param>
        /// <returns>The <see cref="PackageRow"/> with the given guid, or null.</returns>
        /// <exception cref="InvalidOperationException">If more than one row in the package has the same guid.</exception>
        PackageRow GetMatchingObject(Guid objectGuid);

        /// <summary>
        /// Gets the scope children of the given instance.
        /// </summary>
        /// <param name="parent">The instance to get scope children for.</param>
        /// <returns>The list of scope children.</returns>
        IEnumerable<TypeInstance> GetScopeChildren(TypeInstance parent);

        /// <summary>
        /// Gets an enumerable list of any scope children of the given instance regardless of whether or not they are
        /// ReparentOnly.
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        IEnumerable<TypeInstance> GetAllScopeChildren(TypeInstance parent);

        /// <summary>
        /// Gets all scope parents that this instance is a child of.
        /// </summary>
        /// <param name="child"></param>
        /// <returns></returns>
        IEnumerable<TypeInstance> GetScopeParents(TypeInstance child);

        /// <summary>
        /// Returns the list of files that are on the given row that are tagged as file paths. If the row does not exist,
        /// an empty collection will be returned.
        /// </summary>
        /// <param name="rowGuid">The guid to search for.</param>
        /// <returns>A list of file paths, each including the column it was found on, the relative path it exists at.</returns>
        IEnumerable<FilePathColumn> GetFilePathsForRow(Guid rowGuid);
    }
}
