using Meldanix.Applications.Web;
using Meldanix.Controls.Web.UniversalListControl.Columns;

namespace Meldanix.Controls.Web.WorkflowRelatedItems
{
    /// <summary>
    /// Much like <seealso cref="DocumentSelect.DocumentSelectColumnCollection"/>, however this returns less columns. Related document
    /// lists do not need most of the columns shown on real document lists.
    /// </summary>
    public class WorkflowRelatedItemsColumnCollection : ColumnCollection
    {
        private readonly Column ID = new("ID", false, ColumnVisibility.HiddenOnClient, false, "ID");
        private readonly Column ClassID = new("ClassID", false, ColumnVisibility.HiddenOnClient, false, "ClassID");
        private readonly Column ContentType = new("ContentType", false, ColumnVisibility.HiddenOnClient, false, "Content Type");
        private readonly Column Name = new("Name", false, ColumnVisibility.VisibleOnClient, true, Localize("STR_RC_NAME"));
        private readonly Column documentPrivileges = new("documentPrivileges", false, ColumnVisibility.HiddenOnClient, false, "Document Priveleges");

        public WorkflowRelatedItemsColumnCollection()
        {
            Add(ID);
            Add(ClassID);
            Add(ContentType);
            Add(Name);
            Add(documentPrivileges);
        }
    }
}
