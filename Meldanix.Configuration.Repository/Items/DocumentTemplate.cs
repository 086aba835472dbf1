namespace Meldanix.Configuration.Repository.Items
{
    using Meldanix.Common;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.DocumentComposition;
    using Meldanix.Common.Core.OnBaseStudio;
    using Meldanix.Common.Core.OnBaseStudio.Repository.Items;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Repository.Items;
    using Meldanix.Core.Workflow.Common.Flags;
    using FenteLor;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Registered under the EformTemplate item type, so repository lookups of that type produce
    /// this class and the type passed to GetAllItemsAsync below must match it.
    /// </summary>
    [RepositoryItem(RepositoryItemType.EformTemplate)]
    public class DocumentTemplate : RepositoryItem<dctemplate>
    {
        /// <summary>
        /// Marked obsolete as an error so direct construction fails to compile; instances come from
        /// the item factory, which passes the ID and name columns and accessors used to read and
        /// write the row.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public DocumentTemplate(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData, dctemplate.Columns.DCTEMPLATENUM, dctemplate.Columns.DCTEMPLATENAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <summary>
        /// Gets the template type.
        /// </summary>
        public TemplateType Type => (TemplateType)dataObject.templatetype;

        /// <summary>
        /// Gets whether end users will be forced to preview/access the WYSIWYG editor.
        /// </summary>
        public bool IsForcePreview => FlagUtility.IsFlagSet(dataObject.flags, DocumentTemplateFlags.ForcePreview);

        /// <summary>
        /// Retrieves a boolean indicating whether keywords will be inherited.
        /// </summary>
        public bool IsInheritKeywords => FlagUtility.IsFlagSet(dataObject.flags, DocumentTemplateFlags.InheritKeywords);

        /// <summary>
        /// Returns if the Template will be viewed after being archived.
        /// </summary>
        public bool IsViewAfterArchiving => FlagUtility.IsFlagSet(dataObject.flags, DocumentTemplateFlags.ViewDocumentAfterArchiving);

        /// <summary>
        /// Returns if the Template will have a forced document type.
        /// </summary>
        public bool IsForceDocumentType => FlagUtility.IsFlagSet(dataObject.flags, DocumentTemplateFlags.ForcedDocType);

        /// <summary>
        /// Returns if the Template will disable the inport file dialog box.
        /// </summary>
        public bool IsDisableImportDialog => FlagUtility.IsFlagSet(dataObject.flags, DocumentTemplateFlags.DisableImportDialog);

        /// <summary>
        /// Returns the destination document type for this template.
        /// </summary>
        public DocumentType DestinationDocumentType => AsyncUtils.RunSynchronously(() => DocumentType.FromIDAsync(Repository, new ItemID(RepositoryItemType.DocumentType, this.dataObject.destdoctypenum), CancellationToken.None));

        /// <summary>
        /// Gets a <see cref="RepositoryItemList{T}" /> containing instances of all document templates stored in the repository.
        /// </summary>
        /// <param name="repository">The repository to load the document template from.</param>
        /// <returns>A list of document templates.</returns>
        public static Task<RepositoryItemList<DocumentTemplate>> GetDocumentTemplatesAsync(Repository repository)
        {
            // Returns every template without filtering, and the caller gets an unstarted-await
            // task rather than a materialized list.
            return repository.GetAllItemsAsync<DocumentTemplate>(RepositoryItemType.EformTemplate);
        }

        /// <summary>
        /// The four delegates below let the base class read and write the ID and name on the
        /// dctemplate row without knowing its fields; they must point at the same columns named in
        /// the constructor.
        /// </summary>
        readonly static Func<dctemplate, long> fnGetID = o => o.dctemplatenum;

        readonly static Action<dctemplate, long> fnSetID = (o, v) => o.dctemplatenum = v;

        readonly static Func<dctemplate, string> fnGetName = o => o.dctemplatename;

        readonly static Action<dctemplate, string> fnSetName = (o, v) => o.dctemplatename = v;
    }
}
