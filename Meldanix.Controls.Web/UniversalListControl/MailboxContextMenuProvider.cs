/*
 * Builds the context menu entries for a mailbox list on request. The constructor fills a
 * three-slot delegate table keyed by MailboxMenuItem, and AddMenuItem runs the matching builder.
 * That builder appends a ContextMenuItem to Items and records its name, so repeated requests add
 * nothing. Entries follow the order of the calls.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Web;

using Meldanix.Controls;
using Meldanix.Controls.Web;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Applications.Web;
using Meldanix.Common;

#endregion

namespace Meldanix.Controls.Web.UniversalListControl
{
	#region MailboxContextMenuProvider

	public class MailboxContextMenuProvider : MeldanixWebBase
    {
        /// <summary>
        /// Values 0 to 2 index _addItem directly, so the enum and the array size of three must
        /// change together.
        /// </summary>
        public enum MailboxMenuItem
        {
            View = 0,
            Delete,
            Refresh
        }

		#region Private Variables

		private string _contextMenuID;

		private delegate void AddItem(List<ContextMenuItem> items);
		private AddItem[] _addItem;
		/// <summary>
		/// Records added entries by their enum name. It is the only duplicate check and is not
		/// reset when Items is replaced.
		/// </summary>
		private Dictionary<string, ContextMenuItem> _menuItems = new Dictionary<string, ContextMenuItem>();
	    private List<ContextMenuItem> _items = new List<ContextMenuItem>();
		#endregion

		#region Properties
		public List<ContextMenuItem> Items
		{
			get { return _items; }
			set { _items = value; }
		}

		#endregion

		#region Constructors

		public MailboxContextMenuProvider(string obSessionID, string contextMenuID)
		{
			_contextMenuID = contextMenuID;

			_addItem = new MailboxContextMenuProvider.AddItem[3];

			_addItem[Convert.ToInt64(MailboxMenuItem.View)] = new AddItem(AddViewOption);
			_addItem[Convert.ToInt64(MailboxMenuItem.Delete)] = new AddItem(AddDeleteOption);
			_addItem[Convert.ToInt64(MailboxMenuItem.Refresh)] = new AddItem(AddRefreshOption);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Add menu item to context menu.  Mailbox menu items don't appear on the context menu 
		/// by default.
		/// </summary>
		public void AddMenuItem(MailboxMenuItem item)
		{
			// The converted value serves as the array index: Delete is 1, so it runs
			// AddDeleteOption.
			int key = OnBaseUtility.ConvertToInt32(item);

			if (_addItem[key] != null)
			{
				_addItem[key](_items);
			}
		}

		#endregion

		#region Private Menthods

		private void AddViewOption(List<ContextMenuItem> items)
		{
            string name = Convert.ToString(MailboxMenuItem.View);

			if (!IsMenuItemAlreadyAdded(name))
			{
				ContextMenuItem item = new ContextMenuItem();
				item.name = name;
				item.text = Localize("STR_RC_VIEWSELECTED");
				item.command = "openSelectedMessages();";
				// View and Delete start disabled, while Refresh starts enabled.
				item.isEnabled = false;

				items.Add(item);
                _menuItems.Add(name, item);
			}
		}

		private void AddDeleteOption(List<ContextMenuItem> items)
		{
            string name = Convert.ToString(MailboxMenuItem.Delete);

			if (!IsMenuItemAlreadyAdded(name))
			{
				ContextMenuItem item = new ContextMenuItem();
				item.name = name;
				item.text = Localize("STR_RC_DELETESELECTED");
				item.command = "deleteSelectedMessages();";
				item.isEnabled = false;

				items.Add(item);
                _menuItems.Add(name, item);
			}
		}

		private void AddRefreshOption(List<ContextMenuItem> items)
		{
            string name = Convert.ToString(MailboxMenuItem.Refresh);

			if (!IsMenuItemAlreadyAdded(name))
			{
				ContextMenuItem item = new ContextMenuItem();
				item.name = name;
				item.text = Localize("STR_RC_REFRESH");
				item.command = "refreshInbox();";
				item.isEnabled = true;

				items.Add(item);
                _menuItems.Add(name, item);
			}
		}

		/// <summary>
		/// Because lookup is by name, each menu item kind can be added only once per provider.
		/// </summary>
		private bool IsMenuItemAlreadyAdded(string key)
		{
			return _menuItems.ContainsKey(key);
		}
		#endregion
	}
	#endregion
}
