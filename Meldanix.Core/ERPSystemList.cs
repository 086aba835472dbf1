/*
 * Typed list of ERPSystem objects, as built by the ERP system loader.
 */
namespace Meldanix.Core
{
	public sealed class ERPSystemList : Meldanix.Data.Legacy.DataObjectList<ERPSystem>
	{
		#region Initializer

		public ERPSystemList() {}

		#endregion
	}
}
