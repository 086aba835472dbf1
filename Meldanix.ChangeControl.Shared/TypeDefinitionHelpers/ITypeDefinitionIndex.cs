using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
    /// <summary>
    /// Defines a class that provides operations for finding type definitions based on certain properties.
    /// <para />
    /// Unlike the <see cref="ITypeDefinitionProvider"/>, this will always provide the same object when queried for
    /// a given type or table. To enable this, it does not include synchronization like the <see cref="ITypeDefinitionProvider"/> includes.
    /// </summary>
    public interface ITypeDefinitionIndex
    {
        /// <summary>
        /// Gets a list of all type definitions.
        /// <para />
        /// This will return every registered type definition, regardless of whether or not they may be deprecated
        /// or for features that are not active.
        /// </summary>
        IEnumerable<IETypeDefinitionBase> AllTypeDefinitions { get; }

        /// <summary>
        /// Gets all associated base table types.
        /// </summary>
        /// <param name="tableName">The table to check for.</param>
        /// <returns>The list of base tables, or empty if none exist.</returns>
        IEnumerable<IETypeDefinitionBase> GetBaseTypesForAssociatedTable(string tableName);

        /// <summary>
        /// Gets the list of <see cref="IETypeDefinitionBase"/> objects that use the given table.
        /// </summary>
        /// <param name="tableName">The table name to check.</param>
        /// <returns>The list of available data with that table name.</returns>
        IEnumerable<IETypeDefinitionBase> GetTypeDefinitionsForBaseTable(string tableName);

        /// <summary>
        /// Determines if there is a <see cref="IETypeDefinitionBase"/> for the given enum.
        /// </summary>
        /// <param name="type">The enum to check.</param>
        /// <param name="baseType">The base type that will be returned if a type could be found.  This will always be the
        /// base table for the type.</param>
        /// <returns>True if there was a definition, otherwise false.</returns>
        bool TryGetTypeDefinitionForEnum(MigrationItemType type, out IETypeDefinitionBase baseType);

        /// <summary>
        /// Gets the definition for the given enum.
        /// </summary>
        /// <param name="typeID">The definition to get.</param>
        /// <returns>If found, the definition.</returns>
        Maybe<IETypeDefinitionBase> GetTypeDefinition(MigrationItemType typeID);

        /// <summary>
        /// Gets the definition for the given table and row.  Unlike GetTypeDefinition, this will always
        /// retrieve a base type first, then grab a subtype.
        /// </summary>
        /// <returns>If found, the definition.</returns>
        Maybe<IETypeDefinitionBase> GetTypeDefinitionForBase(IReadOnlyRow row, IPackageRowQuery packageQuery);

        /// <summary>
        /// Base-row lookup: resolves only the base type of the row.
        /// </summary>
        bool TryGetTypeForBaseRow(IReadOnlyRow row, IPackageRowQuery packageQuery, out IETypeDefinitionBase baseType);

        /// <summary>
        /// Row lookup: may give a subtype of the row's base type.
        /// </summary>
        bool TryGetTypeForRow(IReadOnlyRow row, IPackageRowQuery packageQuery, out IETypeDefinitionBase type);

        /// <summary>
        /// Determines if a table name is a definition
        /// </summary>
        /// <param name="tableName">hte name of the table</param>
        bool IsBaseType(string tableName);

        /// <summary>
        /// Determines whether <paramref name="potentialAssociatedTable"/> is a table that is managed
        /// inside a <see cref="IETypeDefinitionBase"/> for <paramref name="baseTable"/>, rather than
        /// its own base type.
        /// </summary>
        /// <param name="baseTable">The table to check for a type definition found from.</param>
        /// <param name="potentialAssociatedTable">The table to check against.</param>
        /// <returns><c>True</c>, if <paramref name="baseTable"/> is a base table of a defintion
        /// that manipulates <paramref name="potentialAssociatedTable"/>.</returns>
        bool IsAssociatedWithType(string baseTable, string potentialAssociatedTable);

        /// <summary>
        /// Gets the base table for a particular type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        string GetBaseTable(MigrationItemType type);
    }
}
