using System.Web.UI.Design;

namespace Meldanix.Controls.Web.BriskSelect
{
	/// <summary>
	/// This class provides support for the PairedListBox user control in the designer
	/// </summary>
	/// <remarks>
	/// This file was required in order to get functionality into the designer mode on aspx files.
	/// This appears to have been due to an error withing the MeldanixWebUI references. The default mode
	/// rendered a divider object with "ID/Name" and when we changed this behavior we also made the 
	/// funcitonality default to pairedlists. Also, in order to correct behavior one must change 
	/// the targetControl properly.
	/// 
	/// </remarks>
	internal class PairedListDesigner : ExtenderControlDesigner
	{
		/// <summary>
		/// The empty constructor keeps the designer creatable through the Designer attribute.
		/// </summary>
		public PairedListDesigner(){}
	}
}
