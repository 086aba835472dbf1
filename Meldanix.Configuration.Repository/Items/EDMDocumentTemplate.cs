namespace Meldanix.Configuration.Repository.Items
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using FenteLor;
    using System;

    /// <summary>
    /// An EDM Document Template item.  This should never be seen or used in the API.
    /// </summary>
    [RepositoryItem(RepositoryItemType.EdmDocumentTemplate)]
    internal class EDMDocumentTemplate : RepositoryItem<doctemplate>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EDMDocumentTemplate" /> class.
        /// </summary>
        /// <param name="repository">The repository associated with this item.</param>
        /// <param name="itemType">The item type.</param>
        /// <param name="itemData">The item data.</param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public EDMDocumentTemplate(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData, doctemplate.Columns.DOCTEMPLATENUM, doctemplate.Columns.DOCTEMPLATENAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <summary>
        /// Retrieves the EMD document template with the given ID.
        /// </summary>
        /// <param name="repository">The repository to load the document template from.</param>
        /// <param name="id">The ID of the EMD document template to load.</param>
        /// <returns>The repository item with the specified ID, or null if no item with the specified ID is present.</returns>
        /// <exception cref="ArgumentException">The ID does not correspond to a document template.</exception>
        public static EDMDocumentTemplate FromID(Repository repository, ItemID id)
        {
            // Synchronous lookup; a missing ID returns null instead of throwing.
            if (repository.TryGetRepositoryItem(id, out EDMDocumentTemplate documentTemplate))
            {
                return documentTemplate;
            }

            return null;
        }

        /// <summary>
        /// These accessors must match the DOCTEMPLATENUM and DOCTEMPLATENAME columns passed to the
        /// base constructor, so the base class reads and writes the right fields.
        /// </summary>
        readonly static Func<doctemplate, long> fnGetID = o => o.doctemplatenum;

        readonly static Action<doctemplate, long> fnSetID = (o, v) => o.doctemplatenum = v;

        readonly static Func<doctemplate, string> fnGetName = o => o.doctemplatename;

        readonly static Action<doctemplate, string> fnSetName = (o, v) => o.doctemplatename = v;
    }
}
