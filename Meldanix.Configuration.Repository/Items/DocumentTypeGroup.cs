namespace Meldanix.Configuration.Repository.Items
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.OnBaseStudio.Repository.Items;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Repository.Items;
    using FenteLor;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides access to the document type group objects in the OnBase system.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [RepositoryItem(RepositoryItemType.DocumentTypeGroup)]
    public class DocumentTypeGroup : RepositoryItem<itemtypegroup>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentTypeGroup" /> class.
        /// </summary>
        /// <param name="repository">The repository associated with this item.</param>
        /// <param name="itemType">The item type.</param>
        /// <param name="itemData">The item data.</param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public DocumentTypeGroup(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData, itemtypegroup.Columns.ITEMTYPEGROUPNUM, itemtypegroup.Columns.ITEMTYPEGROUPNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <summary>
        /// Gets a list of related Document Type (aka Item Type) that are part of the Document Type group.
        /// </summary>
        /// <param name="cancellation">The token that can be used to cancel the operation.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public Task<IEnumerable<DocumentType>> GetDocumentTypesAsync(CancellationToken cancellation)
        {
            // Group members come from the DocumentTypeGroup to DocumentType relationship and are
            // loaded on each call.
            return this.Repository.RelationshipManager.GetChildrenAsync<DocumentType>(this,
                RelationshipKeys.Common.DocumentTypeGroup.DocumentType, cancellation);
        }

        /// <summary>
        /// Returns whether or not the current user has rights to the document type group.
        /// </summary>
        public bool HasRightsToCurrentUser => RepositoryItemData.GetProperty("hasRightsToUser", false);

        /// <summary>
        /// Gets a <see cref="RepositoryItemList{T}" /> containing instances of all document type groups stored in the repository.
        /// </summary>
        /// <param name="repository">The repository to load the document type group from.</param>
        /// <param name="cancellation">The token that can be used to cancel the operation.</param>
        /// <returns>A list of document type groups.</returns>
        public static Task<RepositoryItemList<DocumentTypeGroup>> GetDocumentTypeGroupsAsync(Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<DocumentTypeGroup>(RepositoryItemType.DocumentTypeGroup, cancellation);
        }

        /// <summary>
        /// Returns the Document Type Group for the current user only.
        /// </summary>
        /// <param name="repository">The repository to load the document type group.</param>
        /// <param name="cancellation">The token that can be used to cancel the operation.</param>
        /// <returns>A list of document types or none.</returns>
        public static async Task<IEnumerable<DocumentTypeGroup>> GetDocumentTypeGroupsForCurrentUserAsync(Repository repository, CancellationToken cancellation)
        {
            // Loads all groups and then filters in memory, and the Where is deferred, so
            // HasRightsToCurrentUser is evaluated each time the result is enumerated.
            return (await repository.GetAllItemsAsync<DocumentTypeGroup>(RepositoryItemType.DocumentTypeGroup, cancellation)).Where(ks => ks.HasRightsToCurrentUser);
        }

        /// <summary>
        /// Retrieves the document type group with the given ID.
        /// </summary>
        /// <param name="repository">The repository to load the document type group from.</param>
        /// <param name="id">The ID of the document type group to load.</param>
        /// <returns>The repository item with the specified ID, or null if no item with the specified ID is present.</returns>
        /// <exception cref="ArgumentException">The ID does not correspond to a document type group.</exception>
        public static Task<DocumentTypeGroup> FromIDAsync(Repository repository, ItemID id)
        {
            // No cancellation token is accepted here, so this lookup cannot be cancelled; a
            // missing ID gives null.
            return repository.TryGetRepositoryItemAsync<DocumentTypeGroup>(id);
        }

        /// <summary>
        /// Gets the <see cref="DocumentTypeGroup" /> with the specified name from the repository.
        /// </summary>
        /// <param name="repository">The repository to load the document type group from.</param>
        /// <param name="name">The name of the document type group to load.</param>
        /// <param name="cancellation">The token that can be used to cancel the operation.</param>
        /// <returns>The repository item with the specified name, or null if no item with the specified name is present.</returns>
        /// <exception cref="RepositoryException">There are multiple document type groups with the specified name.</exception>
        public static Task<DocumentTypeGroup> FromNameAsync(Repository repository, string name, CancellationToken cancellation)
        {
            // Unlike DocumentType.FromName this is asynchronous and takes a cancellation token; a
            // missing name gives a null result.
            return repository.TryGetFirstItemAsync<DocumentTypeGroup>(name, RepositoryItemType.DocumentTypeGroup, cancellation);
        }

        /// <summary>
        /// Gets a list of items that are related to this item, per the specified relationship type.
        /// </summary>
        /// <param name="relationshipType">The relationship type.</param>
        /// <param name="cancellation">The token that can be used to cancel the operation.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public override async Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
        {
            IEnumerable<IRepositoryItem> relatedRepositoryItems = Enumerable.Empty<IRepositoryItem>();

            // Only the group to document type relationship is mapped; every other relationship
            // type gives an empty sequence.
            switch (relationshipType)
            {
                case (RepositoryItemRelationshipType.DocTypeGroupToDocumentType):
                    relatedRepositoryItems = await GetDocumentTypesAsync(cancellation);
                    break;
            }

            return relatedRepositoryItems;
        }

        /// <summary>
        /// These accessors must match the ITEMTYPEGROUPNUM and ITEMTYPEGROUPNAME columns passed to
        /// the base constructor.
        /// </summary>
        readonly static Func<itemtypegroup, long> fnGetID = o => o.itemtypegroupnum;

        readonly static Action<itemtypegroup, long> fnSetID = (o, v) => o.itemtypegroupnum = v;

        readonly static Func<itemtypegroup, string> fnGetName = o => o.itemtypegroupname;

        readonly static Action<itemtypegroup, string> fnSetName = (o, v) => o.itemtypegroupname = v;
    }
}
