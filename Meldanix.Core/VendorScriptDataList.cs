/*
 * Typed list of VendorScriptData objects, with no members of its own.
 */
namespace Meldanix.Core
{
	public sealed class VendorScriptDataList : Meldanix.Data.Legacy.DataObjectList<VendorScriptData>
	{
		#region Initializer

		public VendorScriptDataList() {}

		#endregion
	}
}
