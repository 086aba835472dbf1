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
	/// Truncated list item options with an ellipsis when it is longer than the width of 
	/// the list. The full text will appear as the tooltip.
	/// </summary>
	/// <remarks>
	/// .Net 3.5 and below only supports truncating the list items with an ellipsis if
	/// they are wider than the list. .Net 4.0 adds the annoyance of not doing anything,
	/// with no indication to why.
	/// </remarks>
	[TargetControlType(typeof(ListBox))]
	[TargetControlType(typeof(DropDownList))]
	[Designer(typeof(ListOptionTextTruncatingDesigner))]
	public class ListOptionTextTruncatingExtender : OBExtenderControlBase
	{
		#region Server and Client Logic

		/// <summary>
		/// This property returns the client-side class that implements this 
		/// server control's client-side functionality in a javascript object
		/// containing properties used from ListOptionTextTruncatingBehavior.js
		/// </summary>
		/// <param name="targetControl"></param>
		/// <remarks>Inherited from ExtenderControlBase.cs/GetScriptDescriptors</remarks>
		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			// target a class in the client library
			ScriptBehaviorDescriptor descriptor =
				new ScriptBehaviorDescriptor("Meldanix.Controls.Web.BriskSelect.ListOptionTextTruncatingBehavior", targetControl.ClientID);

			// No properties are added, because the truncation behavior needs nothing from the
			// server beyond the target's ClientID.
			ScriptDescriptor[] descriptors = { descriptor };
			 // A single descriptor is returned, bound to the target list.
			 return descriptors;
		}

		/// <summary>
		/// This property makes sure the client-side script (Behavior) 
		/// required for this server control is available on the client.
		/// </summary>
		/// <remarks>Inherited from ExtenderControlBase.cs/GetScriptReferences</remarks>
		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			// The resource names below must be embedded in this same assembly, or the script URLs
			// fail to resolve.
			Assembly assemblyBriskSelect = GetType().Assembly;
			String assemblyName = assemblyBriskSelect.FullName;

			// client library - unique to ListOptionTextTruncating behavior
			ScriptReference reference = new ScriptReference(
				"Meldanix.Controls.Web.BriskSelect.ListOptionTextTruncating.ListOptionTextTruncatingBehavior.js", assemblyName);

			// client library - utility methods for select list manipulation
			ScriptReference reference2 = new ScriptReference(
				"Meldanix.Controls.Web.BriskSelect.Select.js", assemblyName);

			// client library - utility methods related to this project
			ScriptReference reference3 = new ScriptReference(
				"Meldanix.Controls.Web.BriskSelect.JSUtilities.js", assemblyName);

			// The behavior script is listed first and is followed by the shared Select.js and
			// JSUtilities.js libraries.
			ScriptReference[] references = { reference, reference2, reference3 };
			return references;
		}

		#endregion
	}

	/// <summary>
	/// ListOptionTextTruncatingDesigner is the designated behavior for 
	/// ListOptionTextTruncatingExtender.
	/// </summary>
	/// <remarks>
	/// This file was required in order to get functionality into the designer mode on aspx files.
	/// This appears to have been due to an error withing the MeldanixWebUI references. The default mode
	/// rendered a divider object with "ID/Name" and when we changed this behavior we also made the 
	/// funcitonality default to list item text truncating. Also, in order to correct behavior one 
	/// must change the targetControl properly.
	/// 
	/// </remarks>
	internal class ListOptionTextTruncatingDesigner: ExtenderControlDesigner
	{
	}
}
