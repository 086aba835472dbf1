using System;
using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;
using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared.Import
{
    /// <summary>
    /// Finds existing targets in the destination system that package items can be mapped to.
    /// </summary>
    public interface IMapTargetDataAccess
    {            
        /// <summary>
        /// Gets a <see cref="ObjectTarget"/> based on the given <see cref="TypeMap"/> for the given 
        /// <see cref="ObjectIdentifier"/>.
        /// </summary>
        /// <param name="id">An identifier to get target IDs for.</param>
        /// <param name="typeDefinition">A TypeDefinition to get targets for.  This is required for certain ie-map
        /// types (Custom and Identify). The TypeDefinition provided must be present in the TypeDefinition list.</param>
        /// <returns>A list of targets for the given identifier.</returns>
        IEnumerable<TargetAndData> GetIdentified(ObjectIdentifier id,
                                                  IETypeDefinitionBase typeDefinition);

        /// <summary>
        /// Custom lookup: the caller supplies how targets are found for an identifier, and the
        /// function identifier names that lookup.
        /// </summary>
        IEnumerable<TargetAndData> GetIdentifiedCustom<T>(string functionIdentifier, ObjectIdentifier id, IETypeDefinitionBase typeDef,
            Func<ObjectIdentifier, IEnumerable<T>> getTargets) where T : DataObject;                                            

        /// <summary>
        /// This method attempts to get the ObjectTarget that is associated with the given GUID based on IE-Map values.
        /// </summary>
        /// <param name="guid">Guid to find a mapping for.</param>
        /// <returns>If a mapping was found, it is returned. otherwise, an empty Maybe.</returns>
        Maybe<long> GetIdFromIeMap(Guid guid);

        /// <summary>
        /// Performs the operation to move down a relationship link.  The source side information must be fully
        /// resolvable to this point.
        /// </summary>
        /// <typeparam name="TChild">The source child type.  This type will be returned.</typeparam>
        /// <typeparam name="TCross1">The cross-reference table type.</typeparam>
        /// <typeparam name="TCross2">A second cross-reference table type.</typeparam>
        /// <param name="info1">The first cross reference link</param>
        /// <param name="info2">The second cross reference link</param>
        /// <param name="parentId">The target ID of the parent this should be restricted to.</param>
        /// <param name="typeDefinition">The type being mapped.</param>
        /// <returns>A list of matching <see cref="MapTarget"/>s that were successfully identified.</returns>
        IEnumerable<TargetAndData> GetTargets<TChild, TCross1, TCross2>(CrossReferenceInfo info1, CrossReferenceInfo info2,
            string parentId, IETypeDefinitionBase typeDefinition)
            where TChild : DataObject, new()
            where TCross1 : DataObject, new()
            where TCross2 : DataObject, new();

        /// <summary>
        /// Performs the operation to move down a relationship link.  The source side information must be fully
        /// resolvable to this point.
        /// </summary>
        /// <typeparam name="TChild">The source child type.  This type will be returned.</typeparam>
        /// <typeparam name="TCross">The cross-referencing table type.</typeparam>
        /// <param name="info">The cross reference info object.</param>
        /// <param name="parentId">The target ID of the parent this should be restricted to.</param>
        /// <param name="typeDefinition">The type being mapped.</param>
        /// <returns>A list of matching <see cref="MapTarget"/>s that were successfully identified..</returns>
        IEnumerable<TargetAndData> GetTargets<TChild, TCross>(CrossReferenceInfo info, string parentId, IETypeDefinitionBase typeDefinition)
            where TChild : DataObject, new()
            where TCross : DataObject, new();

        /// <summary>
        /// Performs the operation to move down a relationship link.  The source side information must be fully
        /// resolvable to this point.
        /// </summary>
        /// <typeparam name="TChild">The source child type.  This type will be returned.</typeparam>
        /// <typeparam name="TCross">The cross-referencing table type.</typeparam>
        /// <param name="childColumn">The column in the child to match which will match the given <paramref name="parentColumn"/>.</param>
        /// <param name="parentColumn">The column in the cross-reference object to match to. This column must match the value
        /// found in the target for the given <paramref name="parentId"/>.</param>
        /// <param name="parentId">The target ID of the parent this should be restricted to.</param>
        /// <param name="typeDefinition">The type being mapped.</param>
        /// <returns>A list of matching <see cref="MapTarget"/>s that were successfully identified..</returns>
        IEnumerable<TargetAndData> GetTargets<TChild, TCross>(DatabaseColumn childColumn, DatabaseColumn parentColumn,
            string parentId, IETypeDefinitionBase typeDefinition)
            where TChild : DataObject, new()
            where TCross : DataObject, new();

        /// <summary>
        /// Performs the operation to move up a relationship link.  The source side information must be fully
        /// resolveable to this point.
        /// </summary>
        /// <typeparam name="TChild">The source child type.  This should already be set.</typeparam>
        /// <typeparam name="TParent">The type of the cross-reference type.  This type will be returned.</typeparam>
        /// <param name="referencedColChild">The column in the child table that contains an ID to match.</param>
        /// <param name="referencingColParent">The column in the cross-reference table that should match the ID.</param>
        /// <param name="parentIDCol">The column in the cross-reference table to compare to the given value.</param>
        /// <param name="parentId">The ID to look for in the <paramref name="parentIDCol"/></param>
        /// <param name="typeDefinition">The type being mapped.</param>
        /// <returns>A list of matching  <see cref="MapTarget"/>s that were successfully identified..</returns>
        IEnumerable<TargetAndData> GetTargets<TChild, TParent>(DatabaseColumn referencedColChild, DatabaseColumn referencingColParent,
            DatabaseColumn parentIDCol, string parentId, IETypeDefinitionBase typeDefinition)
            where TChild : DataObject, new()
            where TParent : DataObject, new();
    }
}
