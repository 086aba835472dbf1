using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel;

namespace Meldanix.Controls.Web.BriskSelect
{
	/// <summary>
	/// List Tool Tips are auto generated based on the text in the list item options.
	/// </summary>
	[TargetControlType(typeof(ListBox))]
	[TargetControlType(typeof(DropDownList))]
	[Designer(typeof(ListToolTipDesigner))]
	public class ListToolTipExtender : OBExtenderControlBase
	{
		#region Server and Client Logic

		/// <summary>
		/// Generates the tooltips server side from the text of each list item.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			// The base pre-render runs before the tooltips are written.
			base.OnPreRender(e);
			
			// get a reference to the list control
			ListItemCollection oListItems = ((ListControl)FindControl(TargetControlID)).Items;

			// Every item gets a tooltip, whether or not it is selected, and an empty list is
			// simply skipped.
			foreach (ListItem oListItem in oListItems)
			{
				// The tooltip is the item text itself, so an existing title attribute is
				// overwritten on every render.
				oListItem.Attributes["title"] = oListItem.Text;
			}
		}

		/// <summary>
		/// This property returns the client-side class that implements this 
		/// server control's client-side functionality in a javascript object
		/// containing properties used from ListToolTipBehavior.js
		/// </summary>
		/// <param name="targetControl"></param>
		/// <remarks>Inherited from ExtenderControlBase.cs/GetScriptDescriptors</remarks>
		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			// target a class in the client library
			ScriptBehaviorDescriptor descriptor =
				new ScriptBehaviorDescriptor("Meldanix.Controls.Web.BriskSelect.ListToolTipBehavior", targetControl.ClientID);

			// No properties are sent, because the tooltips are already rendered server-side as
			// title attributes.
			ScriptDescriptor[] descriptors = { descriptor };
			return descriptors;
		}

		/// <summary>
		/// This property makes sure the client-side script (Behavior) 
		/// required for this server control is available on the client.
		/// </summary>
		/// <remarks>Inherited from ExtenderControlBase.cs/GetScriptReferences</remarks>
		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			// The resource names below must be embedded in this same assembly.
			Assembly assemblyBriskSelect = GetType().Assembly;
			String assemblyName = assemblyBriskSelect.FullName;

			// client library - unique to ListToolTip behavior
			ScriptReference reference = new ScriptReference(
				"Meldanix.Controls.Web.BriskSelect.ListToolTips.ListToolTipBehavior.js", assemblyName);

			// client library - utility methods for select list manipulation
			ScriptReference reference2 = new ScriptReference(
				"Meldanix.Controls.Web.BriskSelect.Select.js", assemblyName);

			// client library - utility methods related to this project
			ScriptReference reference3 = new ScriptReference(
				"Meldanix.Controls.Web.BriskSelect.JSUtilities.js", assemblyName);

			// The behavior script is listed first and is followed by the shared libraries.
			ScriptReference[] references = { reference, reference2, reference3 };
			return references;
		}

		#endregion
	}

	/// <summary>
	/// ListToolTipDesigner is the designated behavior for ListToolTipExtender
	/// </summary>
	/// <remarks>
	/// This file was required in order to get functionality into the designer mode on aspx files.
	/// This appears to have been due to an error withing the MeldanixWebUI references. The default mode
	/// rendered a divider object with "ID/Name" and when we changed this behavior we also made the 
	/// funcitonality default to list tooltip. Also, in order to correct behavior one must change 
	/// the targetControl properly.
	/// 
	/// </remarks>
	internal class ListToolTipDesigner : ExtenderControlDesigner
	{
		/// <summary>
		/// The empty constructor keeps the designer creatable through the Designer attribute.
		/// </summary>
		public ListToolTipDesigner(){}
	}
}
