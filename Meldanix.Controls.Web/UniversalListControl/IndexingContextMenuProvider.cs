/*
 * Builds the context menu entries for the scanned-batch list on request. The constructor asks the
 * OnBase Indexing service whether the session may purge batches, then fills a seven-slot delegate
 * table indexed by IndexingMenuItem. Each AddMenuItem call looks up its slot and runs the builder
 * there, which appends a ContextMenuItem to Items and records it by name. A second request for the
 * same entry therefore adds nothing. Entries appear in the order they are requested, not in enum
 * order.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using Infragistics.Web.UI;

using Meldanix.Controls;
using Meldanix.Controls.Web;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Public;

#endregion

namespace Meldanix.Controls.Web.UniversalListControl
{
	#region IndexingContextMenuProvider

	public class IndexingContextMenuProvider : MeldanixWebBase
	{
		#region Variables

		private string _contextMenuID;
		private AddItem[] _addItem;
		/// <summary>
		/// Maps each added entry's name, the text of its enum member, to its item. It is the only
		/// record checked for duplicates, so replacing Items through the setter leaves earlier
		/// names blocked.
		/// </summary>
		private Dictionary<string, ContextMenuItem> _menuItems = new Dictionary<string, ContextMenuItem>();
		private List<ContextMenuItem> _items = new List<ContextMenuItem>();
        private Boolean purgeRights = false;
		#endregion

		#region Constructors

		public IndexingContextMenuProvider(string obSessionID, string contextMenuID)
		{
            // The purge check runs once per provider, so rights are read only at construction.
            IRequest req = Soa.CreateRequest("OnBase\\Indexing", "Indexing\\CheckPurgeBatchRights", obSessionID);
            IResponse res = Soa.ExecuteRequest(req);
            // Convert.ToBoolean turns a null value into false, which leaves purge off.
            purgeRights = Convert.ToBoolean(res.Parameters.Values["hasPurgeBatchRights"]);
			_contextMenuID = contextMenuID;
			InitAddItemDelegateArray();
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Add menu item to context menu.  Indexing menu items don't appear on the context menu 
		/// by default.
		/// </summary>
		public void AddMenuItem(IndexingMenuItem item)
		{
			// The converted value serves as the array index: Purge is 1, so it runs
			// AddPurgeOption.
			int key = OnBaseUtility.ConvertToInt32(item);

			if (_addItem[key] != null)
			{
				_addItem[key](_items);
			}
		}

		public List<ContextMenuItem> Items
		{
			get { return _items; }
			set { _items = value; }
		}

		#endregion

		#region Enums
		/// <summary>
		/// Member values run from 0 to 6 and double as indexes into _addItem, so a new member needs
		/// a larger array and a builder registered in InitAddItemDelegateArray.
		/// </summary>
		public enum IndexingMenuItem
		{
			Index = 0,
			Purge,
			Refresh,
			ImageQualityReview,
			PerformVerification,
			ReIndex,
			SkipReIndex
		}
		#endregion

		#region Private methods
		private delegate void AddItem(List<ContextMenuItem> items);

		/// <summary>
		/// Every builder follows the same pattern. It takes its name from the enum member, sets
		/// localized text and a script call string as the command, then appends the item to the
		/// list and records it in _menuItems.
		/// </summary>
		private void AddIndexOption(List<ContextMenuItem> items)
		{
			string name = Convert.ToString(IndexingMenuItem.Index);

			if (!IsMenuItemAlreadyAdded(name))
			{
				ContextMenuItem item = new ContextMenuItem();
				item.name = name;
				item.text = Localize("STR_RC_INDEXDOCUMENTS");
				item.command = "indexDocuments();";
				item.isEnabled = false;
				items.Add(item);
				_menuItems.Add(name, item);
			}
		}

        private void AddPurgeOption(List<ContextMenuItem> items)
        {
            string name = Convert.ToString(IndexingMenuItem.Purge);

            // Purge needs both conditions. Without purge rights nothing is added or recorded, so
            // later requests for it stay no-ops as well.
            if (!IsMenuItemAlreadyAdded(name) && purgeRights )
            {
                ContextMenuItem item = new ContextMenuItem();
                item.name = name;
                item.text = Localize("STR_RC_PURGESELECTED");
                item.command = "purgeBatch();";
                item.isEnabled = false;
                items.Add(item);
                _menuItems.Add(name, item);
            }
        }

		private void AddRefreshOption(List<ContextMenuItem> items)
		{
			string name = Convert.ToString(IndexingMenuItem.Refresh);

			if (!IsMenuItemAlreadyAdded(name))
			{
				ContextMenuItem item = new ContextMenuItem();
				item.name = name;
				item.text = Localize("STR_RC_REFRESH_LIST");
				item.command = "updateQueueCounts();";
				// Refresh is the only indexing entry created enabled; all the others start
				// disabled.
				item.isEnabled = true;
				items.Add(item);
				_menuItems.Add(name, item);
			}
		}

        private void AddPerformImageQualityReviewOption(List<ContextMenuItem> items)
        {
            string name = Convert.ToString(IndexingMenuItem.ImageQualityReview);

            if (!IsMenuItemAlreadyAdded(name))
            {
                ContextMenuItem item = new ContextMenuItem();
                item.name = name;
                item.text = Localize("STR_RC_PERFORMQAIMAGEQUALITYREVIEW");
                item.command = "doImageQualityReview();";
                item.isEnabled = false;
                // This entry and the PerformVerification, ReIndex and SkipReIndex entries also
                // start hidden, with isVisible false.
                item.isVisible = false;
                items.Add(item);
                _menuItems.Add(name, item);
            }
        }

        private void AddPerformVerificationOption(List<ContextMenuItem> items)
        {
            string name = Convert.ToString(IndexingMenuItem.PerformVerification);

            if (!IsMenuItemAlreadyAdded(name))
            {
                ContextMenuItem item = new ContextMenuItem();
                item.name = name;
                item.text = Localize("STR_RC_PERFORM_VERIFICATION");
                item.command = "performVerification();";
                item.isEnabled = false;
                item.isVisible = false;
                items.Add(item);
                _menuItems.Add(name, item);
            }
        }

        private void AddReIndexOption(List<ContextMenuItem> items)
        {
            string name = Convert.ToString(IndexingMenuItem.ReIndex);

            if (!IsMenuItemAlreadyAdded(name))
            {
                ContextMenuItem item = new ContextMenuItem();
                item.name = name;
                item.text = Localize("STR_RC_REINDEX_DOCUMENTS");
                // ReIndex issues the same command string as Index; only its text differs.
                item.command = "indexDocuments();";
                item.isEnabled = false;
                item.isVisible = false;
                items.Add(item);
                _menuItems.Add(name, item);
            }
        }

        private void AddSkipReIndexOption(List<ContextMenuItem> items)
        {
            string name = Convert.ToString(IndexingMenuItem.SkipReIndex);

            if (!IsMenuItemAlreadyAdded(name))
            {
                ContextMenuItem item = new ContextMenuItem();
                item.name = name;
                item.text = Localize("STR_RC_SKIP_REINDEX");
                item.command = "skipReindex();";
                item.isEnabled = false;
                item.isVisible = false;
                items.Add(item);
                _menuItems.Add(name, item);
            }
        }

		private void InitAddItemDelegateArray()
		{
			// Seven slots match the seven IndexingMenuItem values 0 to 6. Each slot is keyed by
			// its own member, so the order of these assignments does not matter.
			_addItem = new AddItem[7];

			_addItem[Convert.ToInt64(IndexingMenuItem.Index)] = new AddItem(AddIndexOption);
			_addItem[Convert.ToInt64(IndexingMenuItem.ReIndex)] = new AddItem(AddReIndexOption);
			_addItem[Convert.ToInt64(IndexingMenuItem.SkipReIndex)] = new AddItem(AddSkipReIndexOption);
            _addItem[Convert.ToInt64(IndexingMenuItem.ImageQualityReview)] = new AddItem(AddPerformImageQualityReviewOption);
            _addItem[Convert.ToInt64(IndexingMenuItem.PerformVerification)] = new AddItem(AddPerformVerificationOption);
			_addItem[Convert.ToInt64(IndexingMenuItem.Purge)] = new AddItem(AddPurgeOption);
			_addItem[Convert.ToInt64(IndexingMenuItem.Refresh)] = new AddItem(AddRefreshOption);
		}

		private bool IsMenuItemAlreadyAdded(string key)
		{
			return _menuItems.ContainsKey(key);
		}
		#endregion
	}
    #endregion
}
