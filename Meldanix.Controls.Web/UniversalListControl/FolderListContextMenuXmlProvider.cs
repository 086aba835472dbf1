using System;
using System.Collections.Generic;
using System.Web;
using Meldanix.Applications.Web;
using Meldanix.Common.Core;
using Meldanix.Controls.Web.ContextMenu;

namespace Meldanix.Controls.Web.UniversalListControl
{
    /// <summary>
    /// This is added for extensibility. By passing own own Context Menu XML Provider, you can build your own menus.
    /// </summary>
    public class FolderListContextMenuXmlProvider : MeldanixWebBase
    {
        /// <summary>
        /// Dictionary of AddItem Delegates. An AddItem delegate handles the code to decide what the menu item
        /// will look like, and what where it will appear in the list.
        /// </summary>
        private Dictionary<FolderMenuItem, AddItem> _addItem;

        /// <summary>
        /// The _items list. Contains the final list of items that should be returned in the _items listproperty.
        /// </summary>
        private List<ContextMenuItem> _items = new List<ContextMenuItem>();

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderListContextMenuXmlProvider" /> class.
        /// </summary>
        public FolderListContextMenuXmlProvider()
        {
            this.InitAddItemDelegateArray();
        }

        /// <summary>
        /// Public method for user to add a menu item to the list.
        /// </summary>
        /// <param name="item">Item to be added.</param>
        public void AddMenuItem(FolderMenuItem item)
        {
            // The indexer throws KeyNotFoundException for any FolderMenuItem not registered in
            // InitAddItemDelegateArray; the null check does not cover that case.
            if (this._addItem[item] != null)
            {
                this._addItem[item](this._items);
            }
        }

        /// <summary>
        /// Public method for user to add a menu item to a specific submenu.
        /// </summary>
        /// <param name="item">Item to be added.</param>
        /// <param name="subItem">Parent item to which new item will be added.</param>
        public void AddMenuSubItem(FolderMenuItem item, FolderMenuItem subItem)
        {
            // The parent is found by the enum's name compared case-insensitively with each item's
            // name, so an item's name must match its FolderMenuItem spelling for it to take
            // children.
            string itemName = Convert.ToString(item);
            var list = this.getParentList(itemName, this._items);
            if (list != null)
            {
                // Unlike AddMenuItem there is no null check on the delegate, and a missing parent
                // makes the call a silent no-op.
                this._addItem[subItem](list);
            }
        }

        #region PrivateHelper

        /// <summary>
        /// Gets the parent list.
        /// </summary>
        /// <param name="itemName">Item name.</param>
        /// <param name="items">List of parent items.</param>
        /// <returns>Returns the parent item list.</returns>
        private List<ContextMenuItem> getParentList(string itemName, List<ContextMenuItem> items)
        {
            // Depth-first search: the first match wins, so duplicate names resolve to the earliest
            // item found, including nested ones.
            foreach (ContextMenuItem item in items)
            {
                if (String.Compare(itemName, item.name, true) == 0)
                {
                    return item.items;
                }

                // This assumes item.items is never null; a separator or item with a null child
                // list would throw here.
                if (item.items.Count > 0)
                {
                    List<ContextMenuItem> matchingItemList = this.getParentList(itemName, item.items);
                    if (matchingItemList != null)
                    {
                        return matchingItemList;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Add a separator to the list of items.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddSeparatorItem(List<ContextMenuItem> items)
        {
            items.Add(ContextMenuItem.Separator);
        }

        #endregion PrivateHelper

        /// <summary>
        /// Gets or sets the final list of items.
        /// </summary>
        public List<ContextMenuItem> Items
        {
            get
            {
                return this._items;
            }

            set
            {
                this._items = value;
            }
        }

        /// <summary>
        /// Create an AddItem delegate for the ClearSelected item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddClearSelectedItem(List<ContextMenuItem> items)
        {
            // Each item's name is what getParentList matches on, and its command is client script
            // run when the item is chosen.
            string itemName = "deselectAll";
            string itemText = Localize("STR_RC_CLEARSELECTED");
            string itemCommand = "folderMenu.DeselectAll();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the CreateNewFolder item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddCreateNewFolderItem(List<ContextMenuItem> items)
        {
            string itemName = "newFolder";
            string itemText = Localize("STR_RC_NEWFOLDER");
            string itemCommand = "folderMenu.CreateNewFolder();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the DisplayDispositionStatus item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddDisplayDispositionStatusItem(List<ContextMenuItem> items)
        {
            string itemName = "displayDispositionStatus";
            string itemText = Localize("STR_RC_DISPLAYDISPOSITIONSTATUS");
            string itemCommand = "folderMenu.DisplayDispositionStatus();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the FindFolder item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddFindFolderItem(List<ContextMenuItem> items)
        {
            string itemName = "folderQuery";
            string itemText = Localize("STR_RC_FINDFOLDER");
            string itemCommand = "folderMenu.FolderQuery();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the History item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddHistoryItem(List<ContextMenuItem> items)
        {
            string itemName = "history";
            string itemText = Localize("STR_RC_HISTORY");
            string itemCommand = "folderMenu.ViewHistory();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the Keywords item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddKeywordsItem(List<ContextMenuItem> items)
        {
            string itemName = "keywords";
            string itemText = Localize("STR_RC_KEYWORDS");
            string itemCommand = "folderMenu.ViewKeywords();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the OpenInNewWindow item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddOpenInNewWindowItem(List<ContextMenuItem> items)
        {
            string itemName = "openInNewWindow";
            string itemText = Localize("STR_RC_OPENINNEWWINDOW");
            string itemCommand = "folderMenu.OpenInNewWindow();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the PlaceHold item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddPlaceHoldItem(List<ContextMenuItem> items)
        {
            string itemName = "placeHold";
            string itemText = Localize("STR_RC_PLACEHOLD");
            string itemCommand = "folderMenu.PlaceHold();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the PostEvent item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddPostEventItem(List<ContextMenuItem> items)
        {
            string itemName = "postEvent";
            string itemText = Localize("STR_RC_POSTEVENT");
            string itemCommand = "folderMenu.PostEvent();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the Print item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddPrintItem(List<ContextMenuItem> items)
        {
            string itemName = "print";
            string itemText = Localize("STR_RC_PRINT");
            string itemCommand = "folderMenu.Print();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the SendTo item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddSendToItem(List<ContextMenuItem> items)
        {
            string itemName = "sendTo";
            string itemText = Localize("STR_RC_SENDTO");
            // SendTo has no command of its own; it only serves as a parent for sub-items such as
            // CreateFolderPopLink.
            string itemCommand = string.Empty;
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the CreateFolderPop item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddCreateFolderPopItem(List<ContextMenuItem> items)
        {
            // This name differs from the CreateFolderPopLink enum name only by case, which
            // getParentList would still match.
            string itemName = "createFolderPopLink";
            string itemText = Localize("STR_RC_CREATEFOLDERPOPLINK");
            string itemCommand = "folderMenu.CreateFolderPopLink();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the Refresh item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddRefreshItem(List<ContextMenuItem> items)
        {
            string itemName = "refresh";
            string itemText = Localize("STR_RC_REFRESH");
            string itemCommand = "folderMenu.Refresh();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the Delete item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddDeleteItem(List<ContextMenuItem> items)
        {
            string itemName = "deleteSelected";
            string itemText = Localize("STR_RC_DELETE");
            string itemCommand = "folderMenu.DeleteSelected();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the ViewHolds item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddViewHoldsItem(List<ContextMenuItem> items)
        {
            // The View Holds entry is named removeHold and runs RemoveHold on the client, so the
            // client script, not this label, decides the action.
            string itemName = "removeHold";
            string itemText = Localize("STR_RC_VIEW_HOLDS");
            string itemCommand = "folderMenu.RemoveHold();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the ViewSelected item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddViewSelectedItem(List<ContextMenuItem> items)
        {
            string itemName = "viewSelected";
            string itemText = Localize("STR_RC_VIEWSELECTED");
            string itemCommand = "folderMenu.ViewFolder();";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the Briefcase item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddBriefcaseItem(List<ContextMenuItem> items)
        {
            // Briefcase takes its name from FolderDocumentMenuItem, and getParentList finds it by
            // comparing with FolderMenuItem.Briefcase's name, so the two enum member names must
            // stay equal ignoring case.
            string itemName = Convert.ToString(FolderDocumentMenuItem.Briefcase);
            string itemText = Localize("STR_RC_BRIEFCASE");
            string itemCommand = string.Empty;
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the CheckOutDocuments item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddCheckOutDocumentsItem(List<ContextMenuItem> items)
        {
            string itemName = Convert.ToString(FolderDocumentMenuItem.CheckOutDocument);
            string itemText = Localize("STR_RC_CHECKOUTDOCUMENT");
            string itemCommand = "folderMenu.AddToBriefcase(\"checkout\");";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the AddDocumentsAsReference item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddDocumentsAsReferenceItem(List<ContextMenuItem> items)
        {
            string itemName = Convert.ToString(FolderDocumentMenuItem.AddDocumentAsReference);
            string itemText = Localize("STR_RC_ADD_DOCUMENT_AS_REFERENCE");
            string itemCommand = "folderMenu.AddToBriefcase(\"addreferencesilent\");";
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the FolderContents item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddFolderContentsItem(List<ContextMenuItem> items)
        {
            // FolderContents and FolderContentsKeywords are parents only, with empty commands;
            // their names must match the FolderMenuItem names used in AddMenuSubItem.
            string itemName = Convert.ToString(FolderDocumentMenuItem.FolderContents);
            string itemText = Localize("STR_FOLDER_CONTENTS");
            string itemCommand = string.Empty;
            items.Add(new ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the FolderContentsKeywords item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddFolderContentsKeywordsItem(List<ContextMenuItem> items)
        {
            string itemName = Convert.ToString(FolderDocumentMenuItem.FolderContentsKeywords);
            string itemText = Localize("STR_RC_KEYWORDS");
            string itemCommand = string.Empty;
            items.Add(new Web.ContextMenu.ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the FolderContentsFolderAndDocuments item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddFolderContentsFolderAndDocumentsItem(List<Web.ContextMenu.ContextMenuItem> items)
        {
            string itemName = Convert.ToString(FolderDocumentMenuItem.KeywordsFolderAndDocs);
            string itemText = Localize("STR_UC_FOLDERANDDOCS");
            // The target enum name is JavaScript-string-encoded because it is placed inside a
            // quoted script argument.
            string itemCommand = string.Format(
                "folderMenu.ViewFolderContentsKeywords(\"{0}\");",
                HttpUtility.JavaScriptStringEncode(FolderContentsKeywordsTarget.DocumentsOnly.ToString()));
            items.Add(new Web.ContextMenu.ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the FolderContentsFolderAndChildFolders item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddFolderContentsFolderAndChildFoldersItem(List<Web.ContextMenu.ContextMenuItem> items)
        {
            string itemName = Convert.ToString(FolderDocumentMenuItem.KeywordsFolderAndChild);
            string itemText = Localize("STR_UC_FOLDERANDCHILD");
            string itemCommand = string.Format(
                "folderMenu.ViewFolderContentsKeywords(\"{0}\");",
                HttpUtility.JavaScriptStringEncode(FolderContentsKeywordsTarget.FoldersOnly.ToString()));
            items.Add(new Web.ContextMenu.ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Create an AddItem delegate for the FolderContentsFolderChildFoldersAndDocuments item.
        /// </summary>
        /// <param name="items">The list of items.</param>
        private void AddFolderContentsFolderChildFoldersAndDocumentsItem(List<Web.ContextMenu.ContextMenuItem> items)
        {
            string itemName = Convert.ToString(FolderDocumentMenuItem.KeywordsFolderChildAndDocs);
            string itemText = Localize("STR_UC_FOLDERCHILDANDDOCS");
            string itemCommand = string.Format(
                "folderMenu.ViewFolderContentsKeywords(\"{0}\");",
                HttpUtility.JavaScriptStringEncode(FolderContentsKeywordsTarget.FoldersAndDocuments.ToString()));
            items.Add(new Web.ContextMenu.ContextMenuItem
            {
                name = itemName,
                text = itemText,
                command = itemCommand,
            });
        }

        /// <summary>
        /// Initializes the add item delegate array.
        /// </summary>
        private void InitAddItemDelegateArray()
        {
            // Every FolderMenuItem that AddMenuItem or AddMenuSubItem may receive must be
            // registered here, and each key only once, since Dictionary.Add throws on a duplicate.
            this._addItem = new Dictionary<FolderMenuItem, AddItem>();
            this._addItem.Add(FolderMenuItem.ClearSelected, this.AddClearSelectedItem);
            this._addItem.Add(FolderMenuItem.CreateNewFolder, this.AddCreateNewFolderItem);
            this._addItem.Add(FolderMenuItem.Delete, this.AddDeleteItem);
            this._addItem.Add(FolderMenuItem.DisplayDispositionStatus, this.AddDisplayDispositionStatusItem);
            this._addItem.Add(FolderMenuItem.FindFolder, this.AddFindFolderItem);
            this._addItem.Add(FolderMenuItem.History, this.AddHistoryItem);
            this._addItem.Add(FolderMenuItem.Keywords, this.AddKeywordsItem);
            this._addItem.Add(FolderMenuItem.OpenInNewWindow, this.AddOpenInNewWindowItem);
            this._addItem.Add(FolderMenuItem.PlaceHold, this.AddPlaceHoldItem);
            this._addItem.Add(FolderMenuItem.PostEvent, this.AddPostEventItem);
            this._addItem.Add(FolderMenuItem.Print, this.AddPrintItem);
            this._addItem.Add(FolderMenuItem.SendTo, this.AddSendToItem);
            this._addItem.Add(FolderMenuItem.CreateFolderPopLink, this.AddCreateFolderPopItem);
            this._addItem.Add(FolderMenuItem.Refresh, this.AddRefreshItem);
            this._addItem.Add(FolderMenuItem.Separator, this.AddSeparatorItem);
            this._addItem.Add(FolderMenuItem.ViewHolds, this.AddViewHoldsItem);
            this._addItem.Add(FolderMenuItem.ViewSelected, this.AddViewSelectedItem);
            this._addItem.Add(FolderMenuItem.Briefcase, this.AddBriefcaseItem);
            this._addItem.Add(FolderMenuItem.CheckOutDocuments, this.AddCheckOutDocumentsItem);
            this._addItem.Add(FolderMenuItem.AddDocumentsAsReference, this.AddDocumentsAsReferenceItem);
            this._addItem.Add(FolderMenuItem.FolderContents, this.AddFolderContentsItem);
            this._addItem.Add(FolderMenuItem.FolderContentsKeywords, this.AddFolderContentsKeywordsItem);
            this._addItem.Add(
                FolderMenuItem.FolderContentsFolderAndDocuments, this.AddFolderContentsFolderAndDocumentsItem);
            this._addItem.Add(
                FolderMenuItem.FolderContentsFolderAndChildFolders, this.AddFolderContentsFolderAndChildFoldersItem);
            this._addItem.Add(
                FolderMenuItem.FolderContentsFolderChildFoldersAndDocuments,
                this.AddFolderContentsFolderChildFoldersAndDocumentsItem);
        }

        /// <summary>
        /// Signature of AddItem delegate.
        /// </summary>
        /// <param name="items">The context menu item list.</param>
        private delegate void AddItem(List<ContextMenuItem> items);
    }
}
