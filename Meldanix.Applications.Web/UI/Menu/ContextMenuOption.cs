using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Localization;

namespace Meldanix.Applications.Web.UI.Menu
{
	/// <summary>
	/// MenuOptions wrapper class.
	/// </summary>
	public class ContextMenuOption
	{
		/// <summary>
		/// Base constructor
		/// </summary>
		/// <param name="name">Name of the MenuOption</param>
		public ContextMenuOption(string name)
		{
			Option = name;
			DisplayName = name;
			DisplayOrder = 0;
			IsEnabled = true;
			ControlBars = new List<ControlBar>();
		}

		public ContextMenuOption(string option, string displayName, Int64 displayOrder, bool enabled)
		{
			Option = option;
			DisplayName = displayName;
			DisplayOrder = displayOrder;
			IsEnabled = enabled;
			ControlBars = new List<ControlBar>();
		}

		/// <summary>
		/// Each child node must be present or this throws. IsEnabled stays false here, unlike the
		/// other constructors.
		/// </summary>
		public ContextMenuOption(XmlNode node, List<ControlBar> controlBars)
		{
			Option = node.SelectSingleNode("name").InnerText;
			DisplayName = node.SelectSingleNode("displayName").InnerText;
			DisplayOrder = Convert.ToInt64(node.SelectSingleNode("displayOrder").InnerText);
			ControlBars = controlBars;
		}

		/// <summary>
		/// ControlBars
		/// </summary>
		public List<ControlBar> ControlBars { get; set; }

		/// <summary>
		/// Determines whether or not this option/control should be enabled
		/// </summary>
		public bool IsEnabled { get; set; }

		/// <summary>
		/// Indicates whether or not this option/control should be the default menu item
		/// </summary>
		public bool IsDefault { get; set; }

		/// <summary>
		/// Indicates whether or not this option/control should be the context sensitive help link
		/// </summary>
		public bool IsHelpContext { get; set; }

		/// <summary>
		/// Gets or sets the display order of controls/navigation.
		/// </summary>
		/// <value>The display order of controls/navigation.</value>
		public Int64 DisplayOrder { get; set; }

		/// <summary>
		/// The MenuOption (or the name of the plugin)
		/// </summary>
		public string Option { get; set; }

		private string _displayName = string.Empty;

		/// <summary>
		/// The name of the MenuOption that is displayed to the user
		/// </summary>
		public string DisplayName
		{
			get
			{
				// Option names that match a MenuOption value always show the localized caption.
				// For those options the stored display name is ignored.
				if (Enum.IsDefined(typeof(MenuOption), Option))
				{
					return GetTranslatedDisplayName((MenuOption)Enum.Parse(typeof(MenuOption), Option));
				}
				return _displayName;
			}
			set
			{
				_displayName = value;
			}
		}

		string GetTranslatedDisplayName(MenuOption menuOption)
		{
			string displayName = string.Empty;

			switch (menuOption)
			{
				case MenuOption.MultimediaOptions:
					displayName = Localization.Strings.GetString("STR_RC_WAM_LONG", EscapeType.HTML);
					break;
				case MenuOption.WorkflowOptions:
					displayName = Localization.Strings.GetString("STR_RC_WORKFLOW", EscapeType.HTML);
					break;
				case MenuOption.WorkView:
					displayName = Localization.Strings.GetString("STR_RC_WORKVIEW", EscapeType.HTML);
					break;
				case MenuOption.AdminOptions:
					displayName = Localization.Strings.GetString("STR_RC_ADMIN", EscapeType.HTML);
					break;
				case MenuOption.CollaborationOptions:
					displayName = Localization.Strings.GetString("STR_RC_COLLABORATION", EscapeType.HTML);
					break;
				case MenuOption.DocumentOptions:
					displayName = Localization.Strings.GetString("STR_RC_DOCUMENT", EscapeType.HTML);
					break;
				case MenuOption.DashboardOptions:
					displayName = Localization.Strings.GetString("STR_RC_WRKFLOW_MSGING_DASHBOARDS", EscapeType.HTML);
					break;
				case MenuOption.FolderOptions:
					displayName = Localization.Strings.GetString("STR_RC_FOLDERS", EscapeType.HTML);
					break;
				case MenuOption.ReportingDashboardOptions:
					displayName = Localization.Strings.GetString("STR_RC_REPORTING_DASHBOARDS", EscapeType.HTML);
					break;
				case MenuOption.StatusView:
					displayName = Localization.Strings.GetString("STR_RC_STATUSVIEW", EscapeType.HTML);
					break;
				case MenuOption.KnowledgeTransferOptions:
					displayName = Localization.Strings.GetString("STR_RC_KNOWLEDGETRANSFER", EscapeType.HTML);
					break;
				case MenuOption.UserOptions:
					displayName = Localization.Strings.GetString("STR_RC_USER", EscapeType.HTML);
					break;
				case MenuOption.GISMapOptions:
					displayName = Localization.Strings.GetString("STR_RC_GIS_MAPS", EscapeType.HTML);
					break;
			}

			// MenuOption values without a case here produce an empty caption.
			return displayName;
		}
	}
}
