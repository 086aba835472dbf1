/*
 * Builds a tree of context-menu entries for a list of folder documents. A dictionary, filled in
 * the constructor, maps each FolderDocumentMenuItem value to a private builder method. Each
 * builder localizes a label, sets a client-side script command and appends the new entry to the
 * list it is given. Top-level entries go into the root list; sub-entries go under a parent that is
 * found by name in a depth-first search, so a parent must be added before its children. The
 * finished tree is read back through Items.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Controls.Web.ContextMenu;
using System;
using System.Collections.Generic;

namespace Meldanix.Controls.Web.UniversalListControl {
  /// <summary>
  /// Each instance collects one menu. Every named entry can be added only once per instance,
  /// because each builder also records the entry's name in _menuItems.
  /// </summary>
  public class FolderDocumentContextMenuXmlProvider : MeldanixWebBase {

    /// <summary>
    /// Signature shared by all builders: the argument is the list that receives the new entry,
    /// either the root list or a parent's child list.
    /// </summary>
    private delegate void AddItem(List<ContextMenuItem> items);
    /// <summary>
    /// Lookup from menu value to builder, filled once by InitAddItemDelegateArray.
    /// </summary>
    private Dictionary<FolderDocumentMenuItem, AddItem> _addItem;
    /// <summary>
    /// Root level of the menu tree that Items exposes.
    /// </summary>
    private List<ContextMenuItem> _items = new List<ContextMenuItem>();
    /// <summary>
    /// Entries keyed by their enum name. Dictionary.Add throws ArgumentException on a repeated key,
    /// so requesting the same non-separator entry twice fails.
    /// </summary>
    private Dictionary<string, ContextMenuItem> _menuItems = new Dictionary<string, ContextMenuItem>();

    public FolderDocumentContextMenuXmlProvider() {
      // The map must exist before any AddMenuItem or AddMenuSubItem call, which index it directly.
      InitAddItemDelegateArray();
    }

    /// <summary>
    /// Appends the entry for item to the root level.
    /// </summary>
    public void AddMenuItem(FolderDocumentMenuItem item) {
      // The indexer runs before the null test, so a value with no registered builder throws
      // KeyNotFoundException rather than being skipped.
      if(_addItem[item] != null) {
        _addItem[item](_items);
      }
    }

    public void AddMenuSubItem(FolderDocumentMenuItem item, FolderDocumentMenuItem subItem) {
      // Convert.ToString on an enum gives the member name, for example "SendTo". This matches the
      // name stored by the parent's builder.
      string itemName = Convert.ToString(item);
      // Returns the parent's own child list by reference, so the builder called below adds
      // straight into the tree.
      List<ContextMenuItem> items = getParentList(itemName, _items);
      // If no entry has that name yet, the sub-item is dropped without error. This is why the
      // parent must already have been added.
      if(items != null) {
        _addItem[subItem](items);
      }
    }

    /// <summary>
    /// Depth-first, pre-order search. The first entry whose name matches wins, and its child list
    /// is returned. Example: with root [Keywords, RevisionRendition, separator, ..., SendTo], the
    /// name "SendTo" is checked against each root entry, matches SendTo, and returns its list, into
    /// which SendToFile is then added.
    /// </summary>
    private List<ContextMenuItem> getParentList(string itemName, List<ContextMenuItem> items) {
      foreach(ContextMenuItem item in items) {
        // Case-insensitive compare, so "sendto" would also match.
        if(string.Compare(itemName, item.name, true) == 0) {
          return item.items;
        }

        // Reads Count on every visited entry, so each entry's items list must be non-null.
        if(item.items.Count > 0) {
          // Recurses into nested lists, so a sub-item can itself serve as the parent of a deeper
          // level.
          var cmItems = getParentList(itemName, item.items);
          if(cmItems != null) {
            return cmItems;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// The list argument is not used.
    /// </summary>
    private void AddSeparatorItem(List<ContextMenuItem> items) {
      // Always adds to the root list, so a separator requested as a sub-item still lands at the
      // top level. Separators are not put in _menuItems, so several of them never collide.
      _items.Add(ContextMenuItem.Separator);
    }

    /// <summary>
    /// Replacing the list through the setter sends later additions to the new list, while
    /// _menuItems keeps the names already recorded, so those entries still cannot be added again.
    /// </summary>
    public List<Meldanix.Controls.Web.ContextMenu.ContextMenuItem> Items {
      get { return _items; }
      set { _items = value; }
    }

    private void AddKeywordsItem(List<ContextMenuItem> items) {
      // The entry name is the enum member name, which AddMenuSubItem later searches for when
      // attaching children.
      string name = Convert.ToString(FolderDocumentMenuItem.Keywords);
      string text = Localize("STR_RC_KEYWORDS");
      // Command strings are script calls run by the client when the entry is chosen.
      string command = "ViewKeywords();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      // Registers the name and throws if this entry was already added to this provider.
      _menuItems.Add(name, item);
    }

    private void AddRevisionRenditionItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.RevisionRendition);
      string text = Localize("STR_RC_REVISIONRENDITION");
      string command = "ShowRevisionRendition();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddOpenInNewWindowItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.OpenInNewWindow);
      string text = Localize("STR_RC_OPENINNEWWINDOW");
      string command = "OpenInNewWindow();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddClearSelectedItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.ClearSelected);
      string text = Localize("STR_RC_CLEARSELECTED");
      string command = "DeselectAll();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddTemplateItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.Template);
      string text = Localize("STR_RC_TEMPLATE");
      string command = "ApplyTemplate();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddGeneratePacketItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.GeneratePacket);
      string text = Localize("STR_RC_GENERATE_PACKET");
      string command = "GeneratePacket();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddFilterDocumentsItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.FilterDocuments);
      string text = Localize("STR_RC_FILTER_DOCUMENTS");
      string command = "FilterDocuments();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddCopyToFolderItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.CopyToFolder);
      string text = Localize("STR_RC_COPYTOFOLDER");
      string command = "CopyToFolder();";
      ContextMenuItem item = new ContextMenuItem() {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddMoveToFolderItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.MoveToFolder);
      string text = Localize("STR_RC_MOVETOFOLDER");
      string command = "MoveToFolder();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddRemoveFromFolderItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.RemoveFromFolder);
      string text = Localize("STR_RC_REMOVEFROMFOLDER");
      string command = "RemoveFromFolder();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    /// <summary>
    /// The command is empty because this entry only groups the SendToFile, SendToInternalUser and
    /// SendToEnvelope sub-items.
    /// </summary>
    private void AddSendToItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.SendTo);
      string text = Localize("STR_RC_SENDTO");
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = string.Empty
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddSendToFileItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.SendToFile);
      string text = Localize("STR_RC_FILE");
      // Meant to be attached as a sub-item of SendTo, using AddMenuSubItem.
      string command = "SendToFile();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddSendToInternalUserItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.SendToInternalUser);
      string text = Localize("STR_RC_INTERNALUSER");
      string command = "SendToInternalMail();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddSendToEnvelopeItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.SendToEnvelope);
      string text = Localize("STR_RC_ENVELOPE");
      string command = "SendToEnvelope();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddDeleteItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.Delete);
      string text = Localize("STR_RC_DELETE");
      string command = "DeleteSelected();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddRefreshItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.Refresh);
      string text = Localize("STR_RC_REFRESH");
      string command = "Refresh();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddWorkflowItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.Workflow);
      string text = Localize("STR_RC_WORKFLOW");
      // Empty command, because this entry acts as the parent for ExecuteWorkflow and OpenWorkflow.
      string command = string.Empty;
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddExecuteWorkflowItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.ExecuteWorkflow);
      string text = Localize("STR_RC_EXECUTEWORKFLOW");
      string command = "ExecuteWorkflow();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddOpenWorkflowItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.OpenWorkflow);
      string text = Localize("STR_RC_OPENWORKFLOW");
      string command = "OpenWorkflow();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddBriefcaseItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.Briefcase);
      string text = Localize("STR_RC_BRIEFCASE");
      // Empty command; this entry groups CheckOutDocument and AddDocumentAsReference.
      string command = string.Empty;
      ContextMenuItem item = new ContextMenuItem() {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddCheckOutDocumentItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.CheckOutDocument);
      string text = Localize("STR_RC_CHECKOUTDOCUMENT");
      // The escaped quotes produce the script call AddToBriefcase("checkout"). It shares a
      // function with the reference entry and differs only in the argument string.
      string command = "AddToBriefcase(\"checkout\");";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddDocumentAsReferenceItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.AddDocumentAsReference);
      string text = Localize("STR_RC_ADD_DOCUMENT_AS_REFERENCE");
      // Same briefcase function as check-out, called with "addreferencesilent" instead.
      string command = "AddToBriefcase(\"addreferencesilent\");";
      ContextMenuItem item = new ContextMenuItem() {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    private void AddComposeDocumentItem(List<ContextMenuItem> items) {
      string name = Convert.ToString(FolderDocumentMenuItem.ComposeDocument);
      string text = Localize("STR_RC_COMPOSEDOCUMENT");
      string command = "ComposeDocument();";
      ContextMenuItem item = new ContextMenuItem {
        name = name, text = text, command = command
      };
      items.Add(item);
      _menuItems.Add(name, item);
    }

    /// <summary>
    /// Registers one builder per supported menu value. Any FolderDocumentMenuItem value left out
    /// here throws when it is requested. Adding a new entry needs both a builder method and a line
    /// here.
    /// </summary>
    private void InitAddItemDelegateArray() {
      _addItem = new Dictionary<FolderDocumentMenuItem, AddItem>();
      _addItem.Add(FolderDocumentMenuItem.Keywords, AddKeywordsItem);
      _addItem.Add(FolderDocumentMenuItem.RevisionRendition, AddRevisionRenditionItem);
      // Separator is the one value whose builder ignores the target list and skips the
      // duplicate-name registry.
      _addItem.Add(FolderDocumentMenuItem.Separator, AddSeparatorItem);
      _addItem.Add(FolderDocumentMenuItem.GeneratePacket, AddGeneratePacketItem);
      _addItem.Add(FolderDocumentMenuItem.OpenInNewWindow, AddOpenInNewWindowItem);
      _addItem.Add(FolderDocumentMenuItem.ComposeDocument, AddComposeDocumentItem);
      _addItem.Add(FolderDocumentMenuItem.ClearSelected, AddClearSelectedItem);
      _addItem.Add(FolderDocumentMenuItem.Template, AddTemplateItem);
      _addItem.Add(FolderDocumentMenuItem.FilterDocuments, AddFilterDocumentsItem);
      _addItem.Add(FolderDocumentMenuItem.CopyToFolder, AddCopyToFolderItem);
      _addItem.Add(FolderDocumentMenuItem.MoveToFolder, AddMoveToFolderItem);
      _addItem.Add(FolderDocumentMenuItem.RemoveFromFolder, AddRemoveFromFolderItem);
      _addItem.Add(FolderDocumentMenuItem.SendTo, AddSendToItem);
      _addItem.Add(FolderDocumentMenuItem.SendToFile, AddSendToFileItem);
      _addItem.Add(FolderDocumentMenuItem.SendToInternalUser, AddSendToInternalUserItem);
      _addItem.Add(FolderDocumentMenuItem.SendToEnvelope, AddSendToEnvelopeItem);
      _addItem.Add(FolderDocumentMenuItem.Delete, AddDeleteItem);
      _addItem.Add(FolderDocumentMenuItem.Refresh, AddRefreshItem);
      _addItem.Add(FolderDocumentMenuItem.Workflow, AddWorkflowItem);
      _addItem.Add(FolderDocumentMenuItem.ExecuteWorkflow, AddExecuteWorkflowItem);
      _addItem.Add(FolderDocumentMenuItem.OpenWorkflow, AddOpenWorkflowItem);
      _addItem.Add(FolderDocumentMenuItem.Briefcase, AddBriefcaseItem);
      _addItem.Add(FolderDocumentMenuItem.CheckOutDocument, AddCheckOutDocumentItem);
      // The last registered value; nothing beyond these entries can be requested.
      _addItem.Add(FolderDocumentMenuItem.AddDocumentAsReference, AddDocumentAsReferenceItem);
    }

  }
}
