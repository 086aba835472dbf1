/*
 * Builds a tree of ContextMenuItem entries for a document context menu. Whether an entry appears
 * depends on three things: privileges fetched once when the provider is constructed, boolean flags
 * the caller sets through the properties, and switches on a shared static WebConfig. A caller
 * constructs the provider, sets any flags, calls AddMenuItem for top-level entries and
 * AddMenuSubItem to nest entries under a parent already present, then calls CleanUpExtraSeparators
 * and reads Items. Both add methods turn the MenuItem value into an index into a delegate array
 * filled in the constructor. Each private adder runs its own checks, appends to the list it is
 * handed, and records its key in a dictionary shared by the whole tree.
 */
namespace Meldanix.Controls.Web.DocumentSelect
{
   using System;
   using System.Collections.Generic;
   using Meldanix.Applications.Web;
   using Meldanix.Controls.Web.ContextMenu;
   using Meldanix.Types;
   using Meldanix.Common;
   using Meldanix.Public;
   using Newtonsoft.Json;

   /// <summary>
   /// Builds one context menu from the session's server-side privileges. Each MenuItem value maps
   /// to an adder that checks licences, privileges and settings before appending an entry. Each
   /// keyed entry is added at most once per provider, across the top level and all submenus.
   /// </summary>
   public class ContextMenuXmlProvider : Meldanix.Applications.Web.MeldanixWebBase
   {
      #region constructors
      /// <summary>
      /// Makes one server request per provider. The privilege element it returns is read by every
      /// later GetPrivilege call, so no adder asks the server again.
      /// </summary>
      public ContextMenuXmlProvider (string obSessionID, string contextMenuID)
      {
         IRequest request;
         IResponse response;

         // The request carries only the service name, the operation path and the caller's session
         // ID. The contextMenuID argument is not sent, so every provider built for the same
         // session asks for the same privilege set.
         request = Soa.CreateRequest("ContextMenuXml", "ContextMenuXml\\GetContextMenuPrivileges", obSessionID);

         // The response is assigned directly, so the constructor waits for the reply. An exception
         // thrown here propagates out of the constructor, and no provider object is produced.
         response = Soa.ExecuteRequest(request);

         // The 'as' cast leaves _privileges null if the response holds no Element under
         // "privileges".
         _privileges = response.Parameters.AccessElement("privileges") as Element;

         // Stored as given. A null or empty ID is accepted without any check.
         _contextMenuID = contextMenuID;

         // Must run before any AddMenuItem or AddMenuSubItem call, because both index into
         // _addItem.
         InitAddItemDelegateArray();
      }
      #endregion
      #region properties
      /// <summary>
      /// Read when Print and ServerPrintQueue are added, and when the Send To parent is evaluated.
      /// True hides Print and allows the server print-queue entry; false does the opposite. Set it
      /// before those adders run, because each reads the value at the moment it is called.
      /// </summary>
      public bool IsHTMLOnlyClient
      {
         get { return _isHTMLOnlyClient; }
         set { _isHTMLOnlyClient = value; }
      }

      /// <summary>
      /// Read by the AddToBriefcase and Briefcase adders at call time. Changing it afterwards does
      /// not add or remove entries already in the tree.
      /// </summary>
      public bool IsBriefcaseEnabled
      {
         get { return _isBriefcaseEnabled; }
         set { _isBriefcaseEnabled = value; }
      }

      /// <summary>
      /// The getter returns true after any Check Out adder run, because that adder overwrites the
      /// field before testing it.
      /// </summary>
      public bool PersistentCheckOut
      {
         get { return _persistentCheckOut; }
         set { _persistentCheckOut = value; }
      }

      /// <summary>
      /// Read only by the DataMine adder. No server privilege is involved, so this flag alone
      /// decides whether that entry can appear.
      /// </summary>
      public bool IsDataMineEnabled
      {
         get { return _isDataMineEnabled; }
         set { _isDataMineEnabled = value; }
      }

      /// <summary>
      /// Read only by the RemoveFromEnvelope adder, which also needs hasEnvelopes. The Envelope
      /// adder ignores it.
      /// </summary>
      public bool IsEnvelope
      {
         get { return _isEnvelope; }
         set { _isEnvelope = value; }
      }

      /// <summary>
      /// Gates the CreateDocPopLink and CopyDocPopLink entries. It also gates the doc-pop-link
      /// option that can make the Send To parent appear.
      /// </summary>
      public bool IsDocPopConfigured
      {
         get { return _isDocPopConfigured; }
         set { _isDocPopConfigured = value; }
      }

      /// <summary>
      /// Checked as the last condition of the WorkflowSystemTasks adder, after the licence,
      /// privilege and duplicate checks.
      /// </summary>
      public bool IsWorkflowSystemTasksAvailable
      {
         get { return _isWorkflowSystemTasksAvailable; }
         set { _isWorkflowSystemTasksAvailable = value; }
      }

      public bool IsRetrieveTransactionEnabled
      {
         get { return _isRetrieveTransactionEnabled; }
         set { _isRetrieveTransactionEnabled = value; }
      }
      #endregion

      /// <summary>
      /// Appends the entry for item at the top level. Enum values with no registered adder are
      /// skipped. A value of MENU_ITEM_ENUM_MAX or more is outside the array and throws.
      /// </summary>
      public void AddMenuItem(MenuItem item)
      {
         // The index must be the same slot number that InitAddItemDelegateArray filled, which it
         // derives with Convert.ToInt64 of the same enum value. A negative result would also throw
         // IndexOutOfRangeException.
         int index = OnBaseUtility.ConvertToInt32(item);

         // Only slots filled in InitAddItemDelegateArray hold a delegate; every other slot is
         // null.
         if (_addItem[index] != null)
         {
            // The adder is handed the root list, so anything it appends lands at the top level.
            // Whether it appends anything at all is decided entirely inside the adder.
            _addItem[index](_items);
         }
      }

      /// <summary>
      /// Adds subItem under the first entry whose name matches item's name, at any depth. If no
      /// entry matches, nothing is added, so the parent must be added first.
      /// </summary>
      public void AddMenuSubItem(MenuItem item, MenuItem subItem)
      {
         // Convert.ToString of a defined enum value gives the member name. Each keyed adder stores
         // that same name in item.name, which is what allows the parent to be found.
         string itemName = Convert.ToString(item);

         // The search starts at the root, so a parent nested inside a submenu is found too.
         // Example: AddMenuItem(Workflow) followed by AddMenuSubItem(Workflow, OpenWorkflow)
         // appends OpenWorkflow into the Workflow entry's own items list.
         List<ContextMenuItem> parentList = getParentList(itemName, _items);

         // A null result means no entry carries that name, either because the parent was never
         // requested or because its adder declined. The subitem is then dropped without any error.
         if (parentList != null)
         {
            // Derives the index the same way AddMenuItem does. The adder receives the parent's
            // child list instead of the root.
            int index = OnBaseUtility.ConvertToInt32(subItem);
            // Unlike AddMenuItem, this call does not check the slot for null before invoking it.
            _addItem[index](parentList);
         }
      }

      /// <summary>
      /// Depth-first search that compares names case-insensitively. It returns the child list of
      /// the first match, or null if no entry in the tree has that name.
      /// </summary>
      private List<ContextMenuItem> getParentList(string itemName, List<ContextMenuItem> items)
      {
         // Stays null unless a recursive call finds a match further down the tree.
         List<ContextMenuItem> resultItems = null;

         // Siblings are tried in list order, and each sibling's subtree is searched before the
         // next sibling is looked at. The first match in that pre-order walk wins.
         foreach (ContextMenuItem item in items)
         {
            // The true argument makes the comparison ignore case. Example: the name "workflow"
            // matches an entry whose name is "Workflow".
            if (string.Compare(itemName, item.name, true) == 0)
            {
               // The matched entry's own list is returned, so children are appended directly into
               // the tree.
               return item.items;
            }

            // Every entry in the tree, including the shared Separator, needs a non-null items list
            // here. If items is null, reading Count throws NullReferenceException.
            if (item.items.Count > 0)
            {
               resultItems = getParentList(itemName, item.items);
               // A subtree with no match returns null, and the loop moves on to the next sibling.
               if (resultItems != null)
               {
                  return resultItems;
               }
            }
         }

         // Reached only when no entry at this level or below matched, so the value is still null.
         return resultItems;
      }

      /// <summary>
      /// The setter replaces the root list but leaves _menuItems as it was. Keys recorded earlier
      /// still block those entries from being added to the new list.
      /// </summary>
      public List<ContextMenuItem> Items
      {
         get { return _items; }
         set { _items = value; }
      }

      /// <summary>
      /// Walks from the end toward the start so RemoveAt never shifts an entry that is still to be
      /// visited. Recurses into every submenu.
      /// </summary>
      private void cleanupSeparators(List<ContextMenuItem> items)
      {
         // Taken once before the loop. The end-of-list test below rereads items.Count because each
         // removal shrinks the list.
         int lastIndex = items.Count - 1;

         // walk through items backwards remove separators at the beginning and
         // in middle where multiple separators are together.
         for(int i = lastIndex; i >= 0; --i)
         {
            // Example: [Sep, A, Sep, Sep, B, Sep]. At i=5 the trailing Sep is removed. At i=4 B is
            // kept. At i=3 Sep follows a Sep and is removed. At i=2 Sep follows A and stays. At
            // i=1 A is kept. At i=0 the leading Sep is removed. The result is [A, Sep, B].
            ContextMenuItem menuItem = items[i];

            // remove separators at beginning or end.
            if ((0 == i || i == items.Count - 1) && menuItem.isSeparator)
            {
               // Because items.Count is reread, a run of trailing separators drops off one at a
               // time as i moves left. Example: [A, Sep, Sep] loses index 2 first, then index 1,
               // which has become the last position.
               items.RemoveAt(i);
            }

            // remove back to back separators.
            else if (menuItem.isSeparator && items[i-1].isSeparator)
            {
               // The read of items[i-1] only happens when i is above zero. A separator at index 0
               // takes the branch above, and a non-separator ends the && before the read.
               items.RemoveAt(i);
            }

            // menuItem was read before any removal, so the recursion still tidies the children of
            // that entry.
            if (menuItem.items.Count > 0)
            {
               cleanupSeparators(menuItem.items);
            }

         }
      }

      /// <summary>
      /// Call after all items are added. Adders that decline leave separators side by side or at
      /// the ends of a list.
      /// </summary>
      public void CleanUpExtraSeparators()
      {
         // Tidies the whole tree in place, so Items shows the result as soon as this returns.
         // Calling it again on an already tidy tree removes nothing.
         cleanupSeparators(_items);
      }
      /// <summary>
      /// The entry is added disabled, like most entries here. The client-side command named in
      /// 'command' is the action it triggers.
      /// </summary>
      private void AddAddToBriefcaseItem(List<ContextMenuItem> items)
      {
         // Every keyed adder uses the enum member name both as item.name and as the _menuItems
         // key. getParentList and IsMenuItemAlreadyAdded both depend on that shared string.
         string key = Convert.ToString(MenuItem.AddToBriefcase);
         // Gated only by the caller's flag. No server privilege is read for this entry.
         if ( _isBriefcaseEnabled && (IsMenuItemAlreadyAdded(key) == false) )
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_ADDTOBRIEFCASE");
            item.command = "OnMenuActionAddToBriefcase(args);";
            item.isEnabled = false;

            // Appending to the list and recording the key always happen together. The dictionary
            // entry is what blocks a duplicate later, whichever list that later call targets.
            items.Add(item);
            _menuItems.Add(key, item);
         }
      }
      private void AddAddToReadingGroupItem(List<ContextMenuItem> items)
      {
         // The parent's key is needed only to test for the parent's presence. This adder never
         // creates the parent itself.
         string parentMenuItem = Convert.ToString(MenuItem.KnowledgeTransfer);
         string key = Convert.ToString(MenuItem.AddToReadingGroup);
         bool IsKnowledgeTransferAvailable = false;

         // A KnowledgeTransfer parent is only added when "hasAddToReadingGroupPrivilege" holds.
         // Once that parent is present, the privilege is not read again.
         if (IsMenuItemAlreadyAdded(parentMenuItem))
         {
            IsKnowledgeTransferAvailable = true;
         }
         else
         {
            IsKnowledgeTransferAvailable = GetPrivilege("hasAddToReadingGroupPrivilege");
         }

         // Example: with hasAddToReadingGroupPrivilege false and no KnowledgeTransfer entry,
         // nothing is added. With the privilege true, the entry is added to whatever list was
         // passed, whether or not the parent exists.
         if (IsKnowledgeTransferAvailable  && (IsMenuItemAlreadyAdded(key) == false) )
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_ADDTOREADINGGROUP");
            item.command = "OnMenuActionAddToReadingGroup(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

       private void AddAddToWorkspaceItem(List<ContextMenuItem> items)
       {
           string key = Convert.ToString(MenuItem.AddToWorkspace);
           // A single privilege gates this entry. There is no licence check and no webConfig
           // switch.
           if (GetPrivilege("hasAddToWorkspacePrivilege") && (IsMenuItemAlreadyAdded(key) == false))
           {
               ContextMenuItem item = new ContextMenuItem();
               item.name = key;
               item.text = Localize("STR_RC_ADDTOWORKSPACE");
               item.command = "OnMenuActionAddToWorkspace(args);";
               item.isEnabled = false;

               items.Add(item);
               _menuItems.Add(key, item);
           }
       }
       private void AddBriefcaseItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.Briefcase);
         // Needs both the caller's flag and the isEDMLicensed privilege. The AddToBriefcase adder
         // checks only the flag, so AddToBriefcase can appear even when this parent is declined.
         if ( _isBriefcaseEnabled 
              && GetPrivilege("isEDMLicensed")
              && (IsMenuItemAlreadyAdded(key) == false) )
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_BRIEFCASE");
            // Empty command: this entry only groups children added through AddMenuSubItem. Its
            // isEnabled is left at its default.
            item.command = String.Empty;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddCheckOutItem(List<ContextMenuItem> items)
      {
         // Forced to true on every call, so the property setter has no effect here. Only the two
         // privilege checks below decide whether Check Out appears.
         _persistentCheckOut = true; //See EX-13067 and EX-13068; if this option is turned off to sever the architectural dependency,
         //will need to write a better way to set _persistentCheckOut.
         if ( _persistentCheckOut )
         {
             // Example: with hasRevisionControlWithOverrides true and isEDMLicensed false, Check
             // Out is left out. RevisionRendition needs only the first privilege, so it can still
             // be added.
             string key = Convert.ToString(MenuItem.CheckOut);
             if (GetPrivilege("hasRevisionControlWithOverrides")
                && GetPrivilege("isEDMLicensed")
                && (IsMenuItemAlreadyAdded(key) == false))
             {
                 ContextMenuItem item = new ContextMenuItem();
                 item.name = key;
                 item.text = Localize("STR_RC_CHECKOUT");
                 item.command = "OnMenuActionCheckOut(args);";
                 item.isEnabled = false;

                 items.Add(item);
                 _menuItems.Add(key, item);
             }
         }
      }

      private void AddCollaborationItem(List<ContextMenuItem> items)
      {
          string key = Convert.ToString(MenuItem.Collaboration);
          // CreateNewThread and ViewThreads check this same privilege. Without it, none of the
          // three appear, whether they are requested at the top level or as subitems.
          if (GetPrivilege("isCollaborationLicensed")
             && (IsMenuItemAlreadyAdded(key) == false))
         {
             ContextMenuItem item = new ContextMenuItem();
             item.name = key;
             item.text = Localize("STR_RC_COLLABORATION");
             // Parent entry for collaboration subitems. It has no command of its own.
             item.command = String.Empty;

             items.Add(item);
             _menuItems.Add(key, item);
         }
      }
      private void AddCombinedViewSettings(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.CombinedViewSettings);
         // Nothing but the duplicate check gates this entry. No privilege, flag or switch is read.
         if (IsMenuItemAlreadyAdded(key) == false)
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_COMBINEDVIEWSETTINGS");
            item.command = "OnMenuActionCombinedViewSettings(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddComposeDocumentItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.ComposeDocument);
         // Added unconditionally the first time it is requested. Later requests in any list are
         // ignored.
         if (IsMenuItemAlreadyAdded(key) == false)
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_COMPOSEDOCUMENT");
            item.command = "OnMenuActionComposeDocument(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddCreateListReportItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.CreateListReport);
         // hasCreateListReport also gates GenerateCSV and CreateKeywordList, so all three appear
         // or are hidden together.
         if (GetPrivilege("hasCreateListReport") 
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_CREATELISTREPORT");
            item.command = "OnMenuActionCreateListReport(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddGenerateCSVItem(List<ContextMenuItem> items)
      {
         // Same privilege and duplicate checks as CreateListReport. The key and command differ,
         // and the entry's initial enabled state differs too.
         string key = Convert.ToString(MenuItem.GenerateCSV);
         if (GetPrivilege("hasCreateListReport")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_GENERATECSVFILE");
            item.command = "OnMenuActionGenerateCSV(args);";
            // The only entry in this file that starts enabled.
            item.isEnabled = true;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddCreateKeywordListItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.CreateKeywordList);
         // Gated exactly like CreateListReport. The separate key lets both entries exist at once.
         if (GetPrivilege("hasCreateListReport")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_CREATE_KEYWORD_LIST");
            item.command = "OnMenuActionCreateKeywordList(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddCreateNewThreadItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.CreateNewThread);
         // Needs only the collaboration licence privilege. It does not require the Collaboration
         // parent to exist.
         if (GetPrivilege("isCollaborationLicensed") 
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_CREATENEWTHREAD");
            item.command = "OnMenuActionCreateNewThread(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddDataMineItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.DataMine);
         // Depends only on the caller's flag. No server privilege is read for DataMine.
         if ( _isDataMineEnabled
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_DATAMINE");
            item.command = "OnMenuActionDataMine(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddDeleteItem(List<ContextMenuItem> items)
      {
         // Example: a user holding only hasDeleteUncommittedWithOverrides still gets Delete.
         string key = Convert.ToString(MenuItem.Delete);
         // Either delete privilege is enough to show Delete.
         if ((GetPrivilege("hasDeleteDocumentWithOverrides")
                || GetPrivilege("hasDeleteUncommittedWithOverrides"))
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_DELETE");
            item.command = "OnMenuActionDelete(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddDisplayDispositionStatusItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.DisplayDispositionStatus);
         // Gated by the record-management licence privilege alone.
         if (GetPrivilege("isRecordManagementLicensed")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_DISPLAYDISPOSITIONSTATUS");
            item.command = "OnMenuActionDisplayDispositionStatus(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddEnvelopeItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.Envelope);
         // Does not read IsEnvelope, so Add to Envelope appears whenever hasEnvelopes is granted,
         // even when the selection is an envelope.
         if (GetPrivilege("hasEnvelopes") 
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_ENVELOPE");
            // The key is Envelope while the client command names AddToEnvelope. Lookups and
            // AddMenuSubItem calls must use MenuItem.Envelope.
            item.command = "OnMenuActionAddToEnvelope(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddExecuteWorkflowItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.ExecuteWorkflow);
         // Requires the full hasWorkflow privilege. hasWorkflowRestricted, which the other
         // workflow entries accept, does not qualify here.
         if ( GetPrivilege("hasWorkflow")
            && GetPrivilege("isWorkflowLicensed")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_EXECUTEWORKFLOW");
            item.command = "OnMenuActionExecuteWorkflow(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddSendToMapItem(List<ContextMenuItem> items)
      {
         // The key is the Map member, so AddMenuSubItem calls that target this entry pass
         // MenuItem.Map.
         string key = Convert.ToString(MenuItem.Map);
         // A single licence privilege gates this entry. No webConfig switch is read.
         if ( GetPrivilege("hasEsriLicense")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_GIS_MAP");
            item.command = "OnMenuActionSendToMap(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddShowWorkflowLocations(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.ShowWorkflowLocations);
         // Example: isWorkflowLicensed true, hasWorkflow false and hasWorkflowRestricted true is
         // enough to add the entry.
         if ( GetPrivilege("isWorkflowLicensed")
            && (GetPrivilege("hasWorkflow") || GetPrivilege("hasWorkflowRestricted"))
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_WORKFLOWQUEUES");
            // No args are passed, unlike most commands here. The action does not depend on the
            // selected documents.
            item.command = "OnMenuActionShowWorkflowLocations();";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddFolderItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.Folder);
         // The same privilege feeds the folder option in the Send To adder. Holding it alone is
         // enough to make the Send To parent appear.
         if (GetPrivilege("hasAddItemsToFolderWithOverrides")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_FOLDER");
            item.command = "OnMenuActionFolder(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddCreateDocPopLinkItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.CreateDocPopLink);
         // Reads the property rather than the field. Both hold the same value, because the
         // property's accessors only forward to the field.
         if ( IsDocPopConfigured
            && GetPrivilege("hasCreateHyperlinkWithOverrides")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_CREATEDOCPOPLINK");
            item.command = "OnMenuActionCreateDocPopLink(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddCopyDocPopLinkItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.CopyDocPopLink);
         // Same gate as CreateDocPopLink. The keys are distinct, so both entries can be present at
         // once.
         if ( IsDocPopConfigured
            && GetPrivilege("hasCreateHyperlinkWithOverrides")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_COPYDOCPOPLINK");
            item.command = "OnMenuCopyDocPopLinkToClipboard(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddHistoryItem(List<ContextMenuItem> items)
      {
         // History needs the historyMenu switch, which is read before any privilege.
         string key = Convert.ToString(MenuItem.History);
         // webConfig switches are shared through a static instance. A disabled switch hides the
         // entry even when the privilege is granted.
         if ( webConfig.historyMenu
            && GetPrivilege("hasDocumentHistory")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_HISTORY");
            item.command = "OnMenuActionHistory(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddInternalUserItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.InternalUser);
         // The same privilege forms the internal-user option in the Send To adder.
         if ( GetPrivilege("hasMailInternalDocumentWithOverrides")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_INTERNALUSER");
            item.command = "OnMenuActionInternalUser(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddKeywordsItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.Keywords);
         // Only the keywordsMenu switch gates this entry. No privilege is read.
         if ( webConfig.keywordsMenu
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_KEYWORDS");
            item.command = "OnMenuActionKeywords(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddKnowlegdeTransferItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.KnowledgeTransfer);
         // If this parent is added first, the later AddToReadingGroup call finds it and skips its
         // own privilege read. Both calls reach the same decision.
         if (GetPrivilege("hasAddToReadingGroupPrivilege")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_KNOWLEDGETRANSFER");
            // Parent for AddToReadingGroup. It is gated by the same privilege that
            // AddAddToReadingGroupItem falls back to.
            item.command = string.Empty;
            
            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddNotesItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.Notes);
         // No gate besides the duplicate check.
         if (IsMenuItemAlreadyAdded(key) == false)
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_NOTES");
            item.command = "OnMenuActionNotes(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddOpenInNewWindowItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.OpenInNewWindow);
         // No gate besides the duplicate check. The first request always succeeds.
         if (IsMenuItemAlreadyAdded(key) == false)
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_OPENINNEWWINDOW");
            item.command = "OnMenuActionOpenInNewWindow(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddOpenWorkflowItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.OpenWorkflow);
         // Same privilege combination as ShowWorkflowLocations. The Workflow parent additionally
         // needs its webConfig switch.
         if ((GetPrivilege("hasWorkflow") || GetPrivilege("hasWorkflowRestricted"))
            && GetPrivilege("isWorkflowLicensed")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_OPENWORKFLOW");
            item.command = "OnMenuActionOpenWorkflow(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddPrintItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.Print);
         // Example: with the print privilege held and IsHTMLOnlyClient true, Print is skipped, and
         // ServerPrintQueue may appear instead if hasPrintQueues and its switch are also on. With
         // IsHTMLOnlyClient false, only Print can appear.
         if ( GetPrivilege("hasPrintDocumentWithOverrides")
            && (IsMenuItemAlreadyAdded(key) == false) 
            && (IsHTMLOnlyClient == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_PRINT");
            item.command = "OnMenuActionPrint(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddPropertiesItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.Properties);
         // Needs the documentPropertiesMenu switch as well as hasDocumentInformation.
         if (webConfig.documentPropertiesMenu 
            && GetPrivilege("hasDocumentInformation")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_PROPERTIES");
            item.command = "OnMenuActionProperties(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddReindexItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.Reindex);
         // The retention variant of Reindex checks the same reindex privilege but not this switch.
         // It can therefore appear when this entry is switched off.
         if ( webConfig.reindexMenu
            && GetPrivilege("hasReindexDocumentWithOverrides")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_REINDEX");
            item.command = "OnMenuActionReindex(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddRemoveFromEnvelopeItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.RemoveFromEnvelope);
         // IsEnvelope defaults to false, so the caller must set it before this adder runs or the
         // entry stays hidden.
         if (GetPrivilege("hasEnvelopes")
            && _isEnvelope
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_REMOVEFROMENVELOPE");
            item.command = "OnMenuActionRemoveFromEnvelope(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);

            }
      }

      private void AddRevisionRenditionItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.RevisionRendition);
         // The duplicate check runs first here, so a repeat request skips the privilege read. The
         // outcome is the same as with the usual order.
         if ( (IsMenuItemAlreadyAdded(key) == false)
            && GetPrivilege("hasRevisionControlWithOverrides"))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_REVISIONRENDITION");
            item.command = "OnMenuActionRevisionRendition(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddRouteDocument(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.RouteDocument);
         // No gate besides the duplicate check.
         if (IsMenuItemAlreadyAdded(key) == false)
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_ROUTE");
            item.command = "OnMenuActionRouteDocument(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      /// <summary>
      /// The Send To parent appears if at least one of its possible children passes its privilege
      /// and property checks. The webConfig switches of those children are not consulted here.
      /// </summary>
      private void AddSendToItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.SendTo);
         bool anyOptionsEnabled = false;
         // Each flag mirrors the gate of one possible child entry. Example:
         // hasSaveAndCopyWithOverrides is the File entry's privilege.
         bool hasSaveAndCopyOption = GetPrivilege("hasSaveAndCopyWithOverrides");
         // Example: with the print privilege and print queues granted but IsHTMLOnlyClient false,
         // this flag is false. That matches the ServerPrintQueue adder, which also needs an
         // HTML-only client.
         bool hasServerPrintQueueOption = GetPrivilege("hasPrintDocumentWithOverrides") 
                                          && GetPrivilege("hasPrintQueues") 
                                          && IsHTMLOnlyClient;
         bool hasInternalUserOption = GetPrivilege("hasMailInternalDocumentWithOverrides");
         bool hasEnvelopesOption = GetPrivilege("hasEnvelopes");
         bool hasFolderOption = GetPrivilege("hasAddItemsToFolderWithOverrides");
         bool hasDocPopLinkOption = IsDocPopConfigured 
                                    && GetPrivilege("hasCreateHyperlinkWithOverrides");
         // This is the privilege the CreateNewDocument entry checks.
         bool hasSendToOption = GetPrivilege("hasCreateDocumentWithOverrides");
         // Every privilege read above has already run by this point, so only the OR stops early.
         // Example: a user holding only hasEnvelopes still makes this true, and Send To is added.
         anyOptionsEnabled = hasSaveAndCopyOption 
                             || hasServerPrintQueueOption 
                             || hasInternalUserOption 
                             || hasEnvelopesOption 
                             || hasFolderOption
                             || hasDocPopLinkOption
                             || hasSendToOption;

         // The parent is decided here, before any children exist. Whether its children are later
         // accepted is decided separately by their own adders.
         if ( anyOptionsEnabled && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_SENDTO");
            // Parent entry only; its children come from separate AddMenuSubItem calls.
            item.command = string.Empty;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      /// <summary>
      /// Separators are not keyed in _menuItems, so any number can be added. CleanUpExtraSeparators
      /// removes the surplus ones. The same Separator instance is placed in every list.
      /// </summary>
      private void AddSeparatorItem(List<ContextMenuItem> items)
      {
         // Because one instance is shared, removing it from a list in cleanupSeparators leaves it
         // in place in every other list that holds it.
         items.Add(ContextMenuItem.Separator);
      }

      private void AddFileItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.File);
         // Gated by the fileMenu switch and the save-and-copy privilege. Its command passes no
         // args.
         if ( webConfig.fileMenu
            && GetPrivilege("hasSaveAndCopyWithOverrides")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_FILE");
            item.command = "OnMenuActionFile();";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddCreateNewDocument(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.CreateNewDocument);
         // Needs the createDocumentMenu switch and the create-document privilege. The Send To
         // adder counts the privilege without the switch.
         if (webConfig.createDocumentMenu
            && GetPrivilege("hasCreateDocumentWithOverrides")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_CREATENEWDOCUMENT");
            item.command = "OnMenuActionCreateNewDocument();";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddServerPrintQueueItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.ServerPrintQueue);
         // All five conditions must hold. The HTML-only test comes last, after the duplicate
         // check.
         if ( webConfig.sendToPrintQueueMenu
            && GetPrivilege("hasPrintDocumentWithOverrides")
            && GetPrivilege("hasPrintQueues")
            && (IsMenuItemAlreadyAdded(key) == false)
            && IsHTMLOnlyClient)
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_SERVERPRINTQUEUE");
            item.command = "OnMenuActionServerPrintQueue(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddShowAllDocuments(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.ShowAllDocuments);
         // The label comes from an STR_UC_ resource, and Localize receives that key unchanged. No
         // privilege gates this entry.
         if (IsMenuItemAlreadyAdded(key) == false)
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_UC_ALLITEMS");
            item.command = "OnMenuActionShowAllDocuments(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddSeeOtherUsersDocuments(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.SeeOtherUsersDocuments);
         // No gate besides the duplicate check. Its label also uses an STR_UC_ resource.
         if (IsMenuItemAlreadyAdded(key) == false)
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_UC_SHOWOTHERUSERSINBOX");
            item.command = "OnMenuActionSeeOtherUsersDocuments(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddShowCombinedView(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.ShowCombinedView);
         // No gate besides the duplicate check, unlike CombinedViewSettings' neighbours that read
         // privileges.
         if (IsMenuItemAlreadyAdded(key) == false)
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_SHOWCOMBINEDVIEW");
            item.command = "OnMenuActionShowCombinedView(args);";
            item.isEnabled = false;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddViewThreadsItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.ViewThreads);
         // Shares its only privilege with Collaboration and CreateNewThread.
         if (GetPrivilege("isCollaborationLicensed")
            && (IsMenuItemAlreadyAdded(key) == false))
         {
             ContextMenuItem item = new ContextMenuItem();
             item.name = key;
             item.text = Localize("STR_RC_VIEWTHREADS");
             item.command = "OnMenuActionViewThreads(args);";
             item.isEnabled = false;

             items.Add(item);
             _menuItems.Add(key, item);
         }
      }

      private void AddViewThumbnailsItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.ViewThumbnails);
         // hasThumbnailViewerPrivilege is read only by this adder.
         if ( GetPrivilege("hasThumbnailViewerPrivilege")
              && (IsMenuItemAlreadyAdded(key) == false))
         {
             ContextMenuItem item = new ContextMenuItem();
             item.name = key;
             item.text = Localize("STR_RC_VIEWTHUMBNAILS");
             item.command = "OnMenuActionViewThumbnails(args);";
             item.isEnabled = false;

             items.Add(item);
             _menuItems.Add(key, item);
         }
      }

      private void AddWorkflowItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.Workflow);
         // Example: with webConfig.workflowMenu off, the parent is hidden, and any workflow
         // subitems requested under it find no parent and are dropped.
         if (webConfig.workflowMenu
            && GetPrivilege("isWorkflowLicensed")
            && (GetPrivilege("hasWorkflow") || GetPrivilege("hasWorkflowRestricted"))
            && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_WORKFLOW");
            // Parent for the workflow subitems. It needs the workflow licence and either the full
            // or the restricted workflow privilege.
            item.command = string.Empty;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddWorkflowSystemTaskItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.WorkflowSystemTasks);
         // Does not read webConfig.workflowMenu. It does need the caller's
         // IsWorkflowSystemTasksAvailable to be true.
         if (GetPrivilege("isWorkflowLicensed")
            && (GetPrivilege("hasWorkflow") || GetPrivilege("hasWorkflowRestricted"))
            && (IsMenuItemAlreadyAdded(key) == false) && IsWorkflowSystemTasksAvailable)
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_SYSTEMTASKSMENU");
            // isEnabled is not assigned, so the entry keeps whatever default ContextMenuItem gives
            // it.
            item.command = "OnMenuActionShowWorkflowSystemTaskDialog()";

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

		private void AddDigitalSignature(List<ContextMenuItem> items)
		{
			//hasDigitalSignature privilege looks very similar to StrongNameCertificateBasedUserSignatures but couldn't find where hasDigitalSignature is used, so accepting SystemCertificateBasedUserSignatures instead.
			string key = Convert.ToString(MenuItem.DigitalSignature);
         // Gated only by the certificate-signature privilege, with no licence check.
         if (GetPrivilege("SystemCertificateBasedUserSignatures"))
			{
				// The nested ifs act the same as joining both conditions with &&.
				if ((IsMenuItemAlreadyAdded(key) == false))

				{
					ContextMenuItem item = new ContextMenuItem();
					item.name = key;
					item.text = Localize("STR_RC_DIGITALSIGNATURES");
					// isEnabled is left at its default, as in the RetrieveTransaction and
					// retention adders.
					item.command = "OnMenuActionDigitalSignatures();";

					items.Add(item);
					_menuItems.Add(key, item);
				}
			}
		}
      private void AddRetrieveTransaction(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.RetrieveTransaction);
         // Reads the webConfig switch; the IsRetrieveTransactionEnabled property is not consulted.
         if (webConfig.RetrieveTransaction)
         {
            // A repeat request is skipped once the key has been recorded.
            if ((IsMenuItemAlreadyAdded(key) == false))

            {
               ContextMenuItem item = new ContextMenuItem();
               item.name = key;
               item.text = Localize("STR_RC_RETRIEVETRANSACTION");
               item.command = "OnMenuActionRetrieveTransaction();";

               items.Add(item);
               _menuItems.Add(key, item);
            }
         }
      }
      /// <summary>
      /// Retention parent entry. It appears if any one of the three retention privileges is held,
      /// so that at least one retention child can qualify.
      /// </summary>
      private void AddDocumentRentention(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.DocumentRetention);
         // Example: licensed, holding only RemoveDocRetentionExclusion, the parent appears. Of the
         // retention children, only RemoveExclusionFromDocRetention can then qualify.
         if (GetPrivilege("isDocumentRetentionLicensed")
             && (GetPrivilege("DocRetentionExclusion")
                  || GetPrivilege("RemoveDocRetentionExclusion")
                  || GetPrivilege("DocRetentionAdmin"))
             && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_DOCUMENTRETENTION");
            item.command = string.Empty;

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddExcludeFromDocRetention(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.ExcludeFromDocRetention);
         // Needs the retention licence plus DocRetentionExclusion. No admin privilege is required.
         if (GetPrivilege("isDocumentRetentionLicensed")
             && GetPrivilege("DocRetentionExclusion")
             && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_EXCLUDEFROMDOCRETENTION");
            item.command = "OnMenuActionExcludeFromDocRetention(args);";
            
            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      private void AddRemoveExclusionFromDocRetention(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.RemoveExclusionFromDocRetention);
         // Needs the retention licence plus RemoveDocRetentionExclusion.
         if (GetPrivilege("isDocumentRetentionLicensed")
             && GetPrivilege("RemoveDocRetentionExclusion")
             && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_REMOVEEXCLUSIONDOCRETENTION");
            item.command = "OnMenuActionRemoveExclusionFromDocRetention(args);";

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      /// <summary>
      /// Reuses the Reindex label under its own key, so it can sit beside the plain Reindex entry.
      /// The extra 'true' argument marks the retention variant for the client.
      /// </summary>
      private void AddDocRetentionReindex(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.DocRetentionReindex);
         // All three must hold. DocRetentionAdmin without the general reindex privilege is not
         // enough.
         if (GetPrivilege("isDocumentRetentionLicensed")
             && GetPrivilege("DocRetentionAdmin")
             && GetPrivilege("hasReindexDocumentWithOverrides")
             && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_REINDEX");
            item.command = "OnMenuActionReindex(args, true);";
            
            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      /// <summary>
      /// Same pattern as the retention Reindex entry: Delete's label and command, with a retention
      /// flag and an additional DocRetentionAdmin requirement.
      /// </summary>
      private void AddDocRetentionDelete(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.DocRetentionDelete);
         // Example: licensed and holding DocRetentionAdmin, a user with only
         // hasDeleteUncommittedWithOverrides still qualifies, just as with the plain Delete entry.
         if (GetPrivilege("isDocumentRetentionLicensed")
             && GetPrivilege("DocRetentionAdmin")
             && (GetPrivilege("hasDeleteDocumentWithOverrides")
                 || GetPrivilege("hasDeleteUncommittedWithOverrides"))
             && (IsMenuItemAlreadyAdded(key) == false))
         {
            ContextMenuItem item = new ContextMenuItem();
            item.name = key;
            item.text = Localize("STR_RC_DELETE");
            item.command = "OnMenuActionDelete(args, true);";

            items.Add(item);
            _menuItems.Add(key, item);
         }
      }

      /// <summary>
      /// This adder and the ownership adders below check no privilege and no duplicate. A second
      /// call on one provider makes Dictionary.Add throw ArgumentException, so callers must add
      /// each once.
      /// </summary>
      private void AddReassignWorkItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.ReassignWorkItem);
         ContextMenuItem item = new ContextMenuItem();
         item.name = key;
         item.text = Localize("STR_RC_REASSIGNITEM");
         item.command = "OnMenuActionReassignWorkItem();";
         item.isEnabled = false;

         items.Add(item);
         _menuItems.Add(key, item);
      }

      private void AddRebalanceWorkItem(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.RebalanceWorkItem);
         ContextMenuItem item = new ContextMenuItem();
         item.name = key;
         item.text = Localize("STR_RC_REBALANCEITEM");
         item.command = "OnMenuActionRebalanceWorkItem();";
         item.isEnabled = false;

         items.Add(item);
         _menuItems.Add(key, item);
      }

      private void AddChangeOwnership(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.ChangeOwnership);
         ContextMenuItem item = new ContextMenuItem();
         item.name = key;
         item.text = Localize("STR_RC_CHANGE_OWNERSHIP");
         item.command = "OnMenuActionChangeOwnership();";
         item.isEnabled = false;

         items.Add(item);
         _menuItems.Add(key, item);
      }

      /// <summary>
      /// Ownership parent with no command. TakeOwnership and ReleaseOwnership differ only in the
      /// boolean they pass to the same client function.
      /// </summary>
      private void AddOwnership(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.Ownership);
         ContextMenuItem item = new ContextMenuItem();
         item.name = key;
         item.text = Localize("STR_RC_OWNERSHIP");
         item.command = string.Empty;
         item.isEnabled = false;

         items.Add(item);
         _menuItems.Add(key, item);
      }

      private void AddTakeOwnership(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.TakeOwnership);
         ContextMenuItem item = new ContextMenuItem();
         item.name = key;
         item.text = Localize("STR_RC_TAKEOWNERSHIP");
         item.command = "OnMenuActionSetOwnership(true);";
         item.isEnabled = false;

         items.Add(item);
         _menuItems.Add(key, item);
      }

      private void AddReleaseOwnership(List<ContextMenuItem> items)
      {
         string key = Convert.ToString(MenuItem.ReleaseOwnership);
         ContextMenuItem item = new ContextMenuItem();
         item.name = key;
         item.text = Localize("STR_RC_RELEASEOWNERSHIP");
         item.command = "OnMenuActionSetOwnership(false);";
         item.isEnabled = false;

         items.Add(item);
         _menuItems.Add(key, item);
      }

      /// <summary>
      /// Convert.ToBoolean returns false for a null value, so a privilege absent from the element
      /// reads as not granted, if the indexer yields null for it.
      /// </summary>
      private bool GetPrivilege(string privilege)
      {
         // A null _privileges, left by the constructor's cast, makes this line throw
         // NullReferenceException on the first check. If the indexer yields a string,
         // Convert.ToBoolean accepts "true" or "false" in any casing and throws FormatException
         // for any other text.
         return Convert.ToBoolean(_privileges[privilege]);
      }
      /// <summary>
      /// Every adder matches this shape. It receives the list to append to and returns nothing, so
      /// a decline shows only as nothing being appended.
      /// </summary>
      private delegate void AddItem(List<ContextMenuItem> items);
      /// <summary>
      /// Registers one adder per MenuItem value, indexed by the enum's numeric value. A new enum
      /// member needs both a line here and MENU_ITEM_ENUM_MAX covering its value.
      /// </summary>
      private void InitAddItemDelegateArray()
      {
         // A new array's slots start as null. AddMenuItem relies on that to skip enum values with
         // no adder.
         _addItem = new AddItem[MENU_ITEM_ENUM_MAX];

         // Convert.ToInt64 of an enum yields its underlying numeric value, which is used directly
         // as the slot index.
         _addItem[Convert.ToInt64(MenuItem.AddToBriefcase)] = new AddItem(AddAddToBriefcaseItem);
         _addItem[Convert.ToInt64(MenuItem.AddToReadingGroup)] = new AddItem(AddAddToReadingGroupItem);
          _addItem[Convert.ToInt64(MenuItem.AddToWorkspace)] = new AddItem(AddAddToWorkspaceItem);
         _addItem[Convert.ToInt64(MenuItem.Briefcase)] = new AddItem(AddBriefcaseItem);
         _addItem[Convert.ToInt64(MenuItem.CheckOut)] = new AddItem(AddCheckOutItem);
         _addItem[Convert.ToInt64(MenuItem.Collaboration)] = new AddItem(AddCollaborationItem);
         _addItem[Convert.ToInt64(MenuItem.CombinedViewSettings)] = new AddItem(AddCombinedViewSettings);
         _addItem[Convert.ToInt64(MenuItem.ComposeDocument)] = new AddItem(AddComposeDocumentItem);
         _addItem[Convert.ToInt64(MenuItem.CreateListReport)] = new AddItem(AddCreateListReportItem);
            _addItem[Convert.ToInt64(MenuItem.GenerateCSV)] = new AddItem(AddGenerateCSVItem);
            _addItem[Convert.ToInt64(MenuItem.CreateKeywordList)] = new AddItem(AddCreateKeywordListItem);
         _addItem[Convert.ToInt64(MenuItem.CreateNewThread)] = new AddItem(AddCreateNewThreadItem);
         _addItem[Convert.ToInt64(MenuItem.DataMine)] = new AddItem(AddDataMineItem);
         _addItem[Convert.ToInt64(MenuItem.Delete)] = new AddItem(AddDeleteItem);
         _addItem[Convert.ToInt64(MenuItem.DisplayDispositionStatus)] = new AddItem(AddDisplayDispositionStatusItem);
         _addItem[Convert.ToInt64(MenuItem.Envelope)] = new AddItem(AddEnvelopeItem);
         _addItem[Convert.ToInt64(MenuItem.Map)] = new AddItem(AddSendToMapItem);
         _addItem[Convert.ToInt64(MenuItem.ExecuteWorkflow)] = new AddItem(AddExecuteWorkflowItem);
         _addItem[Convert.ToInt64(MenuItem.ShowWorkflowLocations)] = new AddItem(AddShowWorkflowLocations);
         _addItem[Convert.ToInt64(MenuItem.Folder)] = new AddItem(AddFolderItem);
         _addItem[Convert.ToInt64(MenuItem.CreateDocPopLink)] = new AddItem(AddCreateDocPopLinkItem);
         _addItem[Convert.ToInt64(MenuItem.CopyDocPopLink)] = new AddItem(AddCopyDocPopLinkItem);
         _addItem[Convert.ToInt64(MenuItem.History)] = new AddItem(AddHistoryItem);
         _addItem[Convert.ToInt64(MenuItem.InternalUser)] = new AddItem(AddInternalUserItem);
         _addItem[Convert.ToInt64(MenuItem.Keywords)] = new AddItem(AddKeywordsItem);
         _addItem[Convert.ToInt64(MenuItem.KnowledgeTransfer)] = new AddItem(AddKnowlegdeTransferItem);
         _addItem[Convert.ToInt64(MenuItem.Notes)] = new AddItem(AddNotesItem);
         _addItem[Convert.ToInt64(MenuItem.OpenInNewWindow)] = new AddItem(AddOpenInNewWindowItem);
         _addItem[Convert.ToInt64(MenuItem.OpenWorkflow)] = new AddItem(AddOpenWorkflowItem);
         _addItem[Convert.ToInt64(MenuItem.Print)] = new AddItem(AddPrintItem);
         _addItem[Convert.ToInt64(MenuItem.Properties)] = new AddItem(AddPropertiesItem);
         _addItem[Convert.ToInt64(MenuItem.Reindex)] = new AddItem(AddReindexItem);
         _addItem[Convert.ToInt64(MenuItem.RemoveFromEnvelope)] = new AddItem(AddRemoveFromEnvelopeItem);
         _addItem[Convert.ToInt64(MenuItem.RevisionRendition)] = new AddItem(AddRevisionRenditionItem);
         _addItem[Convert.ToInt64(MenuItem.RouteDocument)] = new AddItem(AddRouteDocument);
         _addItem[Convert.ToInt64(MenuItem.SendTo)] = new AddItem(AddSendToItem);
         // The Separator slot is the only adder that may run repeatedly with an effect.
         _addItem[Convert.ToInt64(MenuItem.Separator)] = new AddItem(AddSeparatorItem);
         _addItem[Convert.ToInt64(MenuItem.File)] = new AddItem(AddFileItem);
         _addItem[Convert.ToInt64(MenuItem.ServerPrintQueue)] = new AddItem(AddServerPrintQueueItem);
         _addItem[Convert.ToInt64(MenuItem.ShowCombinedView)] = new AddItem(AddShowCombinedView);
         _addItem[Convert.ToInt64(MenuItem.ViewThreads)] = new AddItem(AddViewThreadsItem);
         _addItem[Convert.ToInt64(MenuItem.ViewThumbnails)] = new AddItem(AddViewThumbnailsItem);
         _addItem[Convert.ToInt64(MenuItem.Workflow)] = new AddItem(AddWorkflowItem);
         _addItem[Convert.ToInt64(MenuItem.WorkflowSystemTasks)] = new AddItem(AddWorkflowSystemTaskItem);
         _addItem[Convert.ToInt64(MenuItem.ShowAllDocuments)] = new AddItem(AddShowAllDocuments);
         _addItem[Convert.ToInt64(MenuItem.SeeOtherUsersDocuments)] = new AddItem(AddSeeOtherUsersDocuments);
         _addItem[Convert.ToInt64(MenuItem.DocumentRetention)] = new AddItem(AddDocumentRentention);
         _addItem[Convert.ToInt64(MenuItem.ExcludeFromDocRetention)] = new AddItem(AddExcludeFromDocRetention);
         _addItem[Convert.ToInt64(MenuItem.RemoveExclusionFromDocRetention)] = new AddItem(AddRemoveExclusionFromDocRetention);
         _addItem[Convert.ToInt64(MenuItem.DocRetentionReindex)] = new AddItem(AddDocRetentionReindex);
         _addItem[Convert.ToInt64(MenuItem.DocRetentionDelete)] = new AddItem(AddDocRetentionDelete);
         _addItem[Convert.ToInt64(MenuItem.ReassignWorkItem)] = new AddItem(AddReassignWorkItem);
         _addItem[Convert.ToInt64(MenuItem.RebalanceWorkItem)] = new AddItem(AddRebalanceWorkItem);
         _addItem[Convert.ToInt64(MenuItem.ChangeOwnership)] = new AddItem(AddChangeOwnership);
         _addItem[Convert.ToInt64(MenuItem.Ownership)] = new AddItem(AddOwnership);
         _addItem[Convert.ToInt64(MenuItem.TakeOwnership)] = new AddItem(AddTakeOwnership);
         _addItem[Convert.ToInt64(MenuItem.ReleaseOwnership)] = new AddItem(AddReleaseOwnership);
         _addItem[Convert.ToInt64(MenuItem.CreateNewDocument)] = new AddItem(AddCreateNewDocument);
         // If two enum members shared a numeric value, the later assignment would replace the
         // earlier adder in that slot.
         _addItem[Convert.ToInt64(MenuItem.RetrieveTransaction)] = new AddItem(AddRetrieveTransaction);
      }

      /// <summary>
      /// Keys are the enum names from Convert.ToString. The dictionary's default comparer is
      /// case-sensitive, unlike the lookup in getParentList.
      /// </summary>
      private bool IsMenuItemAlreadyAdded(string key)
      {
         // Separators never reach this dictionary, so this method cannot report one as present.
         return _menuItems.ContainsKey(key);
      }

      /// <summary>
      /// Array length for _addItem. With 62, enum values 0 to 61 fit; a value of 62 or more throws
      /// IndexOutOfRangeException when registered or looked up.
      /// </summary>
      private const int MENU_ITEM_ENUM_MAX = 62;  // this needs be the largest enum value + 1, no good way to ensure though.
      /// <summary>
      /// Static, so every provider shares the single instance captured when the class is
      /// initialised. Each adder reads its switches from it at call time.
      /// </summary>
      static WebConfig webConfig = WebConfig.Instance;
      private string _contextMenuID = null;
      /// <summary>
      /// The root list that Items returns. AddMenuItem hands it directly to the adders.
      /// </summary>
      private List<ContextMenuItem> _items = new List<ContextMenuItem>();
      /// <summary>
      /// Tracks every keyed entry added anywhere in the tree, which gives each one its at-most-once
      /// rule.
      /// </summary>
      private Dictionary<string, ContextMenuItem> _menuItems = new Dictionary<string, ContextMenuItem>();
      /// <summary>
      /// Stays null until InitAddItemDelegateArray runs in the constructor.
      /// </summary>
      private AddItem[] _addItem;
      /// <summary>
      /// All caller-set flags default to false, so every feature they gate stays hidden unless the
      /// caller turns it on.
      /// </summary>
      private bool _isHTMLOnlyClient               = false;
      private bool _isBriefcaseEnabled             = false;
      private bool _isDataMineEnabled              = false;
      private bool _isEnvelope                     = false;
      private bool _persistentCheckOut             = false;
      private bool _isDocPopConfigured             = false;
      private bool _isWorkflowSystemTasksAvailable = false;
      private bool _isRetrieveTransactionEnabled   = false;
      /// <summary>
      /// Written once in the constructor and read by every GetPrivilege call. It is null if the
      /// response had no privileges Element.
      /// </summary>
      private Element _privileges;
   }
}
