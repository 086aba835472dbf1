using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

namespace Meldanix.Controls.Web.BriskSelect
{
	/// <summary>
	/// This extender adds 2 CSS class types:  (1) a normal class and (2) a selected class
	/// </summary>
	[TargetControlType(typeof(ListBox))]
	[TargetControlType(typeof(DropDownList))]
	[Designer(typeof(ListStylingDesigner))]
	public class ListStylingExtender : OBExtenderControlBase
	{
		#region Server-side Properties

		/// <summary>
		/// Determines whether the extender saves and restores the selection to/from client state
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Boolean EnableClientState { get; set; }

		/// <summary>
		/// The backing field holds the raw client-state string. It is not stored in ViewState, so
		/// it lasts only for the current request.
		/// </summary>
		private String _clientState;

		/// <summary>
		/// The value of the client-state which is a String of list-item-values separated by @@@
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String ClientState
		{
			// The value may be null or empty, and the loader skips both.
			get { return _clientState; }
			set { _clientState = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes an instance of the ListStylingExtender class
		/// </summary>
		public ListStylingExtender()
			: base()
		{
			// Client state is on by default. The loaded-values handler is subscribed here in the
			// constructor so that it is already attached when OnInit raises the event.
			EnableClientState = true;
			ClientStateValuesLoaded += new EventHandler(ListStylingExtender_ClientStateValuesLoaded);
		}

		#endregion

		#region Client-side Properties

		/// <summary>
		/// Name of the CSS class to apply to options with no special state
		/// </summary>
		[DefaultValue("")]
		public virtual String NormalCssClass
		{
			// A missing ViewState entry reads as an empty string.
			get { return (ViewState["NormalCssClass"] == null) ? String.Empty : ((String)ViewState["NormalCssClass"]); }
			set { ViewState["NormalCssClass"] = value; }
		}

		/// <summary>
		/// Name of the CSS class to apply to selected options
		/// </summary>
		[DefaultValue("")]
		public virtual String SelectedCssClass
		{
			// A missing ViewState entry reads as an empty string.
			get { return (ViewState["SelectedCssClass"] == null) ? String.Empty : ((String)ViewState["SelectedCssClass"]); }
			set { ViewState["SelectedCssClass"] = value; }
		}

		#endregion

		#region Server and Client Logic

		/// <summary>
		/// This event is raised once from OnInit. Its subscriber restores the selections that came
		/// from client state.
		/// </summary>
		protected event EventHandler ClientStateValuesLoaded;

		protected override void OnInit(EventArgs e)
		{
			// The event is raised before base.OnInit, so the selections are restored before the
			// base initialization runs.
			if (ClientStateValuesLoaded != null)
				ClientStateValuesLoaded(this, EventArgs.Empty);

			base.OnInit(e);
		}

		/// <summary>
		/// If any of the items were selected, this method will move those items to the top of the menu 
		/// and select them. If the items were not selected then it does nothing
		/// </summary>
		private void ListStylingExtender_ClientStateValuesLoaded(Object sender, EventArgs e)
		{
			// The target ID is resolved relative to this extender's naming container.
			Control oControl = FindControl(TargetControlID);
			// A target that is not a ListBox gives null here, and in that case nothing is
			// restored.
			ListBox oListBox = oControl as ListBox;

			// update position and selected status if multiple select
			if (!String.IsNullOrEmpty(ClientState) && oListBox != null && oListBox.SelectionMode == ListSelectionMode.Multiple)
			{
				// Values are separated by "@@@". Empty entries are dropped, so an input like
				// "a@@@@@@b" gives two values, "a" and "b".
				String[] asSelectedValues = ClientState.Split(new String[] { "@@@" }, StringSplitOptions.RemoveEmptyEntries);
				foreach (String sSelectedValue in asSelectedValues)
				{
					// A value with no matching item is ignored. A duplicate value just selects the
					// same item again.
					ListItem oSelectedItem = oListBox.Items.FindByValue(sSelectedValue);
					if (oSelectedItem != null)
						oSelectedItem.Selected = true;
				}
			}
		}

		/// <summary>
		/// When the ListBox is initially loaded, this method invokes list manipulation 
		/// which adds the special stylings for the selected items at the top of the list
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			// The base pre-render runs first, before the item attributes are written.
			base.OnPreRender(e);

			// get a reference to the list control
			ListItemCollection oListItems = ((ListControl)FindControl(TargetControlID)).Items;

			// add styling to selected items
			foreach (ListItem oListItem in oListItems)
			{
				// handle the way a selected item is styled
				if (oListItem.Selected)
				{
					// The customSelected attribute marks the item for the client script, which is
					// needed because a list box has its Selected flag cleared below.
					oListItem.Attributes["customSelected"] = Boolean.TrueString;
					// This replaces any existing class on the item instead of appending to it.
					oListItem.Attributes["class"] = SelectedCssClass;

					// if not a drop down list, seperation is acheived by styling,
					// and selection order is maintained by the multi-state capabilities
					// of the list box. In short, this is a fix for IE7's lack of support
					// for styling option tags, bothersone ...
					if (FindControl(TargetControlID) is DropDownList)
						break;
					else
						oListItem.Selected = false;
				}
			}


		}
		
		/// <summary>
		/// This property returns the client-side class that implements this 
		/// server control's client-side functionality in a javascript object
		/// containing properties used from ListStylingBehavior.js
		/// </summary>
		/// <param name="targetControl"></param>
		/// <remarks>Inherited from ExtenderControlBase.cs/GetScriptDescriptors</remarks>
		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			// The type name must match the class in ListStylingBehavior.js.
			ScriptBehaviorDescriptor descriptor =
				new ScriptBehaviorDescriptor("Meldanix.Controls.Web.BriskSelect.ListStylingBehavior", targetControl.ClientID);

			// set all properties from above
			descriptor.AddProperty("NormalCssClass", NormalCssClass);
			// Both class names are always sent, and each is an empty string when it was not set.
			descriptor.AddProperty("SelectedCssClass", SelectedCssClass);

			// A single descriptor is returned, bound to the target list.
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
			Assembly oAssembly = GetType().Assembly;
			String sAssemblyName = oAssembly.FullName;

			// client script unique to ListStylingBehavior.js
			ScriptReference reference = new ScriptReference(
				"Meldanix.Controls.Web.BriskSelect.ListStyling.ListStylingBehavior.js", sAssemblyName);

			// client library - utility methods for select list manipulation
			ScriptReference reference2 = new ScriptReference(
				"Meldanix.Controls.Web.BriskSelect.Select.js", sAssemblyName);

			// client library - utility methods related to this project
			ScriptReference reference3 = new ScriptReference(
				"Meldanix.Controls.Web.BriskSelect.JSUtilities.js", sAssemblyName);

			// The behavior script is listed first and is followed by the shared libraries.
			ScriptReference[] references = { reference, reference2, reference3 };
			return references;
		}

		#endregion
	}

	/// <summary>
	/// ListStylingDesigner is the designated behavior for ListStylingExtender.
	/// </summary>
	/// <remarks>
	/// This file was required in order to get functionality into the designer mode on aspx files.
	/// This appears to have been due to an error withing the MeldanixWebUI references. The default mode
	/// rendered a divider object with "ID/Name" and when we changed this behavior we also made the 
	/// funcitonality default to list styling. Also, in order to correct behavior one must change 
	/// the targetControl properly.
	/// 
	/// </remarks>
	internal class ListStylingDesigner : ExtenderControlDesigner
	{
		/// <summary>
		/// The empty constructor keeps the designer creatable through the Designer attribute.
		/// </summary>
		public ListStylingDesigner(){}
	}
}
