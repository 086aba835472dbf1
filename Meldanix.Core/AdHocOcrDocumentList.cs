/*
 * Typed list of AdHocOcrDocument objects, adding nothing to its base.
 */
namespace Meldanix.Core
{
	public class AdHocOcrDocumentList : Meldanix.Data.Legacy.DataObjectList<AdHocOcrDocument>
	{
		#region Initializer

		public AdHocOcrDocumentList() {}

		#endregion
	}
}
