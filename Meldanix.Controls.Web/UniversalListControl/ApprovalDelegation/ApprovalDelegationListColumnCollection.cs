/*
 * Declares the four columns of the approval delegation grid and adds them in the order ID, Name,
 * UserID, UserName. ID and UserID are hidden on the client and use their keys as captions. Name
 * and UserName are visible, with localized captions passed with EscapeType.None.
 * ApprovalDelegationList names the ID key as its data key field, so that key must stay unchanged.
 */
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Applications.Web;

namespace Meldanix.Controls.Web.UniversalListControl.ApprovalDelegation
{
    /// <summary>
    /// Column configuration for the Approval Delegation List.  Currently, it is configured to show only some columns because
    /// some are internal only.
    /// </summary>
    public class ApprovalDelegationListColumnCollection : ColumnCollection
    {
        /// <summary>
        /// The first argument is the column key, which lookups and the grid's DataKeyFields use.
        /// The caption argument is the literal key because the column is hidden on the client.
        /// </summary>
        private readonly Column ID = new Column("ID",
                                                false,
                                                ColumnVisibility.HiddenOnClient,
                                                false,
                                                "ID",
                                                string.Empty);

        private readonly Column Name = new Column("Name", 
                                                  false, 
                                                  ColumnVisibility.VisibleOnClient,
                                                  false,
                                                  Localize("STR_RC_APPROVAL_PROCESS", EscapeType.None),
                                                  string.Empty);

        /// <summary>
        /// Hidden like ID. It travels with each row without being shown.
        /// </summary>
        private readonly Column UserID = new Column("UserID", 
                                                    false, 
                                                    ColumnVisibility.HiddenOnClient,
                                                    false,
                                                    "UserID", 
                                                    string.Empty);

        private readonly Column UserName = new Column("UserName",
                                                      false,
                                                      ColumnVisibility.VisibleOnClient,
                                                      false,
                                                      Localize("STR_RC_DELEGATED_USER", EscapeType.None),
                                                      string.Empty);

        public ApprovalDelegationListColumnCollection()
        {
            // The order of these Add calls sets the order of the grid's columns.
            Add(ID);
            Add(Name);
            Add(UserID);
            Add(UserName);
        }
    }
}
