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
	/// Adds keyboard auto-complete such as Microsoft fields ...
	/// </summary>
	[TargetControlType(typeof(ListBox))]
	[TargetControlType(typeof(DropDownList))]
	[Designer(typeof(ListTypeAheadDesigner))]
	public class ListTypeAheadExtender : OBExtenderControlBase
	{ 
		#region Server-side Properties

		/// <summary>
		/// Gets or sets the name of the CSS class to apply to matching list 
		/// items during a type-ahead search
		/// </summary>
		[DefaultValue("")]
		public virtual String SearchMatchCssClass
		{
			// A missing ViewState entry reads as an empty string.
			get { return (ViewState["SearchMatchCssClass"] == null) ? String.Empty : ((String)ViewState["SearchMatchCssClass"]); }
			set { ViewState["SearchMatchCssClass"] = value; }
		}

		#endregion

		#region Server and Client Logic

		/// <summary>
		/// This property returns the client-side class that implements this 
		/// server control's client-side functionality in a javascript object
		/// containing properties used from ListTypeAheadBehavior.js
		/// </summary>
		/// <param name="targetControl"></param>
		/// <remarks>Inherited from ExtenderControlBase.cs/GetScriptDescriptors</remarks>
		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			// The type name must match the class in ListTypeAheadBehavior.js.
			ScriptBehaviorDescriptor descriptor =
				new ScriptBehaviorDescriptor("Meldanix.Controls.Web.BriskSelect.ListTypeAheadBehavior", targetControl.ClientID);

			// The property name must match what the client behavior reads.
			descriptor.AddProperty("SearchMatchCssClass", SearchMatchCssClass);

			// A single descriptor is returned, bound to the target list.
			ScriptDescriptor[] descriptors = {descriptor};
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

			// client script unique to ListTypeAheadBehavior.js
			ScriptReference reference = new ScriptReference(
				"Meldanix.Controls.Web.BriskSelect.ListTypeAhead.ListTypeAheadBehavior.js", assemblyName);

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
	/// ListTypeAheadDesigner is the designated behavior for ListTypeAheadExtender.
	/// </summary>
	/// <remarks>
	/// This file was required in order to get functionality into the designer mode on aspx files.
	/// This appears to have been due to an error withing the MeldanixWebUI references. The default mode
	/// rendered a divider object with "ID/Name" and when we changed this behavior we also made the 
	/// funcitonality default to list type ahead. Also, in order to correct behavior one must change 
	/// the targetControl properly.
	/// 
	/// </remarks>
	internal class ListTypeAheadDesigner : ExtenderControlDesigner
	{
		/// <summary>
		/// The empty constructor keeps the designer creatable through the Designer attribute.
		/// </summary>
		public ListTypeAheadDesigner() {}
	}
}
