namespace Meldanix.Configuration.Repository.Items
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.OnBaseStudio;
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
    /// Provides access to the document type objects in the OnBase system.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [RepositoryItem(RepositoryItemType.DocumentType)]
    public class DocumentType : RepositoryItem<doctype>, IDocumentTypeRepositoryItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentType" /> class.
        /// </summary>
        /// <param name="repository">The repository associated with this item.</param>
        /// <param name="itemType">The item type.</param>
        /// <param name="itemData">The item data.</param>
        public DocumentType(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData, doctype.Columns.ITEMTYPENUM, doctype.Columns.ITEMTYPENAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <summary>
        /// Returns the ID of the file type name for this document type.
        /// </summary>
        /// <value>The <see cref="ItemID"/> of the file type.</value>
        public ItemID FileTypeID => new ItemID(RepositoryItemType.FileType, dataObject.filetypenum);

        /// <summary>
        /// Returns the keywords assigned to this document type.
        /// </summary>
        /// <value>An enumeration of the keyword types assigned to this document type.</value>
        public IEnumerable<KeywordType> AssignedKeywordTypes => AsyncUtils.RunSynchronously(() => GetAssignedKeywordTypesAsync());

        /// <summary>
        /// Gets a list of <see cref="KeywordType"/> objects that are assigned to the document type.
        /// </summary>
        /// <param name="cancellation">The token that can be used to cancel the operation.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public Task<IEnumerable<KeywordType>> GetAssignedKeywordTypesAsync(CancellationToken cancellation = default)
        {
            // Children come from the DocumentType to KeywordType relationship; callers of the
            // synchronous AssignedKeywordTypes property block on this call each time it is read.
            return this.Repository.RelationshipManager.GetChildrenAsync<KeywordType>(this, RelationshipKeys.Common.DocumentType.KeywordType, cancellation);
        }

        /// <summary>
        /// Returns the keywords that are needed to save a document to this document type.
        /// </summary>
        /// <value>An enumeration of the keyword record types assigned to this document type.</value>
        public IEnumerable<KeywordRecordType> KeywordRecordTypes => AsyncUtils.RunSynchronously(() => GetKeywordRecordTypesAsync());

        /// <summary>
        /// Gets a list of <see cref="KeywordRecordType"/> objects that are assigned to the document type.
        /// </summary>
        /// <param name="cancellation">The token that can be used to cancel the operation.</param>
        /// <returns>An enumerable list of keyword record types.</returns>
        private Task<IEnumerable<KeywordRecordType>> GetKeywordRecordTypesAsync(CancellationToken cancellation = default)
        {
            // Private, but reached through KeywordRecordTypes and through the Parent case of
            // GetRelatedRepositoryItemsAsync, which both use the KeywordRecordType relationship.
            return this.Repository.RelationshipManager.GetChildrenAsync<KeywordRecordType>(this, RelationshipKeys.Common.DocumentType.KeywordRecordType, cancellation);
        }

        /// <summary>
        /// Returns whether this is an Electronic Form document type or not.
        /// </summary>
        public bool IsElectronicForm => this.dataObject.filetypenum == (long)Meldanix.Common.Core.OnBaseStudio.FileTypes.EDoc;

        /// <summary>
        /// Returns whether this is a Virtual Electronic Form document type or not.
        /// </summary>
        public bool IsVirtualElectronicForm => this.dataObject.filetypenum == (long)Meldanix.Common.Core.OnBaseStudio.FileTypes.VirtualEDoc;

        /// <summary>
        /// Returns whether this is a Text document type or not.
        /// </summary>
        public bool IsText => this.dataObject.filetypenum == (long)Meldanix.Common.Core.OnBaseStudio.FileTypes.Text;

        /// <summary>
        /// Returns whether this is an image document type or not.
        /// </summary>
        public bool IsImage => this.dataObject.filetypenum == (long)Meldanix.Common.Core.OnBaseStudio.FileTypes.Image;

        /// <summary>
        /// Returns whether this is a UnityForm HTML document type or not.
        /// </summary>
        public bool IsUnityFormHtml => this.dataObject.filetypenum == (long)Meldanix.Common.Core.OnBaseStudio.FileTypes.UnityInterfaceDocFileTypeHtml;

        /// <summary>
        /// Returns whether this is a UnityForm Image document type or not.
        /// </summary>
        public bool IsUnityFormImage => this.dataObject.filetypenum == (long)Meldanix.Common.Core.OnBaseStudio.FileTypes.UnityInterfaceDoc;

        /// <summary>
        /// Returns whether this is a UnityForm document type or not.
        /// </summary>
        public bool IsUnityForm => IsUnityFormHtml || IsUnityFormImage;

        /// <summary>
        /// Returns whether or not the document type has rights to the current user.
        /// This is based on the USERDOCTYPEGROUP table.
        /// </summary>
        public bool HasRightsToCurrentUser => RepositoryItemData.GetProperty("hasRightsToUser", false);

        /// <summary>
        /// Returns whether a Document Type has any child Electronic Form assigned to use.
        /// This is based on the relationship between Document Type with Electronic Forms and
        /// Document Type to Unity Forms.
        /// </summary>
        public bool HasEFormAssigned => RepositoryItemData.GetProperty("hasEFormAssigned", false);

        /// <summary>
        /// Determines a collection of common keyword types that are assigned for all specified document types.
        /// </summary>
        /// <param name="documentTypeList">The list of document types to determine common keyword types for.</param>
        /// <returns>A collection of common keyword types shared across all document types.</returns>
        public static IEnumerable<KeywordType> GetCommonKeywordTypes(IEnumerable<DocumentType> documentTypeList)
        {
            // An empty input list yields an empty result, since nothing is ever added without a
            // first document type.
            List<KeywordType> commonKeywordTypes = new List<KeywordType>();

            // We start by assuming that common keyword types are all keyword types that are in all the document types.
            // With each document type that we add, we remove keyword types that are not assigned.  If there are no
            // common keyword types, then we stop evaluating.
            bool isFirstDt = true;
            foreach (DocumentType dt in documentTypeList)
            {
                if (isFirstDt)
                {
                    isFirstDt = false;
                    // The first document type seeds the candidate set with all of its keyword
                    // types.
                    commonKeywordTypes.AddRange(dt.AssignedKeywordTypes);
                }
                else
                {
                    // Each later type keeps only the keyword types it shares with the current set,
                    // so with keyword types A,B,C then B,C,D then C the result is C; Intersect
                    // also drops duplicates.
                    commonKeywordTypes = new List<KeywordType>(dt.AssignedKeywordTypes.Intersect(commonKeywordTypes));
                }

                // Once the set is empty no later intersection can add anything, so the remaining
                // document types are not loaded.
                if (!commonKeywordTypes.Any())
                {
                    break;
                }
            }

            return commonKeywordTypes;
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

            // Only Child and Parent are mapped; any other relationship type returns an empty
            // sequence rather than throwing.
            switch (relationshipType)
            {
                case RepositoryItemRelationshipType.Child:
                    relatedRepositoryItems = await GetAssignedKeywordTypesAsync(cancellation);
                    break;
                case RepositoryItemRelationshipType.Parent:
                    // Parent maps to keyword record types, which are loaded through a child
                    // relationship of this document type.
                    relatedRepositoryItems = await GetKeywordRecordTypesAsync(cancellation);
                    break;
            }

            return relatedRepositoryItems;
        }

        /// <summary>
        /// Gets a <see cref="RepositoryItemList{T}" /> containing instances of all document types stored in the repository.
        /// </summary>
        /// <param name="repository">The repository to load the document type from.</param>
        /// <param name="cancellation">The token that can be used to cancel the operation.</param>
        /// <returns>A list of document types.</returns>
        public static Task<RepositoryItemList<DocumentType>> GetDocumentTypesAsync(Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<DocumentType>(RepositoryItemType.DocumentType, cancellation);
        }

        /// <summary>
        /// Returns all the document types (including DTs without assigned Doc Type Groups) that the
        /// current user has rights to.
        /// </summary>
        /// <param name="repository">The repository to load the document type.</param>
        /// <returns>A list of document types.</returns>
        public static Task<RepositoryItemList<DocumentType>> GetDocumentTypesForCurrentUserAsync(Repository repository)
        {
            // The filter uses the hasRightsToUser property already on the item data, defaulting to
            // false, so items loaded without that property are excluded.
            return repository.GetAllItemsAsync<DocumentType>(RepositoryItemType.DocumentType, ks => ks.HasRightsToCurrentUser);
        }

        /// <summary>
        /// Retrieves the document type with the given ID.
        /// </summary>
        /// <param name="repository">The repository to load the document type from.</param>
        /// <param name="id">The ID of the document type to load.</param>
        /// <param name="cancellation">The token that can be used to cancel this operation.</param>
        /// <returns>The repository item with the specified ID, or null if no item with the specified ID is present.</returns>
        /// <exception cref="ArgumentException">The ID does not correspond to a document type.</exception>
        public static Task<DocumentType> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            // Returns null rather than throwing when no item has the ID; the ArgumentException
            // described above covers an ID of another item type.
            return repository.TryGetRepositoryItemAsync<DocumentType>(id, cancellation);
        }

        /// <summary>
        /// Gets the <see cref="DocumentType" /> with the specified name from the repository.
        /// </summary>
        /// <param name="repository">The repository to load the document type from.</param>
        /// <param name="name">The name of the document type to load.</param>
        /// <returns>The repository item with the specified name, or null if no item with the specified name is present.</returns>
        /// <exception cref="Meldanix.Common.Core.Repository.RepositoryException">There are multiple document types with the specified name.</exception>
        public static DocumentType FromName(Repository repository, string name)
        {
            DocumentType documentType;
            // Only the first match is returned; a missing name gives null.
            if (repository.TryGetFirstItem(name, RepositoryItemType.DocumentType, out documentType))
            {
                return documentType;
            }

            return null;
        }

        readonly static Func<doctype, long> fnGetID = o => o.itemtypenum;

        readonly static Action<doctype, long> fnSetID = (o, v) => o.itemtypenum = v;

        readonly static Func<doctype, string> fnGetName = o => o.itemtypename;

        readonly static Action<doctype, string> fnSetName = (o, v) => o.itemtypename = v;
    }
}
