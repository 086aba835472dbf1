/*
 * Defines the fixed column set for a document select list: each column is a readonly field, and
 * the constructor adds them to the inherited collection. Most columns are created as
 * HiddenOnClient or DoNotSendToClient, and name is the only one created with VisibleOnClient. The
 * five text-hit columns (position, size and page) are declared near the top but added last. The
 * order of the Add calls, not the order of the fields, sets their place in the collection.
 */
using Meldanix.Controls.Web.UniversalListControl.Columns;

namespace Meldanix.Controls.Web.DocumentSelectList
{
    /// <summary>
    /// Represents a collection of columns for a document select list
    /// </summary>
    public class DocumentSelectColumnCollection : ColumnCollection
    {
        /// <summary>
        /// isLockedAndEmpty, isLocked and allowPersistentCheckout use the CheckBoxColumn
        /// constructor, which takes the header as its fourth argument; allowPersistentCheckout also
        /// passes a trailing false.
        /// </summary>
        private readonly CheckBoxColumn isLockedAndEmpty = new CheckBoxColumn("isLockedAndEmpty", false, ColumnVisibility.HiddenOnClient, "Is Locked and Hidden");
        /// <summary>
        /// rowIndex, ID, name and decoratedName are the only columns that pass true as the fourth
        /// constructor argument; every other Column passes false there.
        /// </summary>
        private readonly Column rowIndex = new("rowIndex", false, ColumnVisibility.HiddenOnClient, true, "Row Index", string.Empty);

        private readonly Column xPos = new("xPos", false, ColumnVisibility.HiddenOnClient, false, "Text Hit X Position", string.Empty);
        private readonly Column yPos = new("yPos", false, ColumnVisibility.HiddenOnClient, false, "Text Hit Y Position", string.Empty);
        private readonly Column height = new("height", false, ColumnVisibility.HiddenOnClient, false, "Text Hit Height", string.Empty);
        private readonly Column width = new("width", false, ColumnVisibility.HiddenOnClient, false, "Text Hit Width", string.Empty);
        /// <summary>
        /// The field is named pageId but its column key is "page", so any lookup by key must use
        /// "page".
        /// </summary>
        private readonly Column pageId = new("page", false, ColumnVisibility.HiddenOnClient, false, "Text Hit Page", string.Empty);

        /// <summary>
        /// Keys are passed exactly as written: ArchivalDate, DocumentTypeEDMOptions, Name and
        /// DecoratedName start with a capital letter while the other keys do not, so lookups must
        /// match that spelling.
        /// </summary>
        private readonly Column archivalDate = new("ArchivalDate", false, ColumnVisibility.DoNotSendToClient, false, "Archival Date", string.Empty);
        private readonly Column createdUserID = new("createdUserID", false, ColumnVisibility.DoNotSendToClient, false, "Created by User ID", string.Empty);
        private readonly Column maxDocumentVersion = new("maxDocumentVersion", false, ColumnVisibility.HiddenOnClient, false, "Maximum Document Version", string.Empty);
        private readonly Column status = new("status", false, ColumnVisibility.DoNotSendToClient, false, "Status", string.Empty);
        private readonly CheckBoxColumn isLocked = new("isLocked", false, ColumnVisibility.HiddenOnClient, "Locked?");
        private readonly Column revisionID = new("revisionID", false, ColumnVisibility.HiddenOnClient, false, "Revision ID", string.Empty);
        private readonly Column ID = new("ID", false, ColumnVisibility.HiddenOnClient, true, "ID", string.Empty);
        private readonly Column batchID = new("batchID", false, ColumnVisibility.DoNotSendToClient, false, "Batch ID", string.Empty);
        private readonly Column defaultPrintFormat = new("defaultPrintFormat", false, ColumnVisibility.DoNotSendToClient, false, "Default Print Format", string.Empty);
        private readonly Column charactersPerLine = new("charactersPerLine", false, ColumnVisibility.DoNotSendToClient, false, "Characters Per Line", string.Empty);
        private readonly Column printTitle = new("printTitle", false, ColumnVisibility.DoNotSendToClient, false, "Document Name", string.Empty);
        private readonly Column documentDate = new("documentDate", false, ColumnVisibility.HiddenOnClient, false, "Document Date", string.Empty);
        private readonly Column documentTypeID = new("documentTypeID", false, ColumnVisibility.HiddenOnClient, false, "Document Type ID", string.Empty);
        private readonly Column DocumentTypeEDMOptions = new("DocumentTypeEDMOptions", false, ColumnVisibility.HiddenOnClient, false, "Document Type EDM Options", string.Empty);
        private readonly Column maxDocumentRevisionID = new("maxDocumentRevisionID", false, ColumnVisibility.HiddenOnClient, false, "Max Document Revision ID", string.Empty);
        private readonly CheckBoxColumn allowPersistentCheckout = new("allowPersistentCheckout", false, ColumnVisibility.HiddenOnClient, "Allow Persistent Checkout?", false);
        private readonly Column documentPrivileges = new("documentPrivileges", false, ColumnVisibility.HiddenOnClient, false, "Document Privileges", string.Empty);
        private readonly Column hasDocRetention = new("hasDocRetention", false, ColumnVisibility.HiddenOnClient, false, "Has Document Retention", string.Empty);

        /// <summary>
        /// Localize is called from a field initializer, so it has to be static; name and
        /// decoratedName both use the same STR_RC_DOCUMENTS string as their header.
        /// </summary>
        private readonly Column name = new("Name", false, ColumnVisibility.VisibleOnClient, true, Localize("STR_RC_DOCUMENTS"), string.Empty);
        private readonly Column decoratedName = new("DecoratedName", false, ColumnVisibility.HiddenOnClient, true, Localize("STR_RC_DOCUMENTS"), string.Empty);

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSelectColumnCollection"/> class.
        /// </summary>
        public DocumentSelectColumnCollection()
        {
            // Columns are appended in this sequence, starting with rowIndex, which differs from
            // the field declaration order.
            Add(rowIndex);
            Add(isLockedAndEmpty);
            Add(archivalDate);
            Add(createdUserID);
            Add(maxDocumentVersion);
            Add(status);
            Add(isLocked);
            Add(revisionID);
            Add(ID);
            Add(batchID);
            Add(defaultPrintFormat);
            Add(charactersPerLine);
            Add(printTitle);
            Add(documentDate);
            Add(documentTypeID);
            Add(DocumentTypeEDMOptions);
            Add(maxDocumentRevisionID);
            Add(allowPersistentCheckout);
            Add(documentPrivileges);
            Add(hasDocRetention);
            Add(name);
            Add(decoratedName);
            // The text-hit position, size and page columns go after decoratedName, at the end of
            // the collection.
            Add(xPos);
            Add(yPos);
            Add(height);
            Add(width);
            Add(pageId);
        }       
    }
}
