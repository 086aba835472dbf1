/*
 * Typed list of ScanQueueERPSystemMapping objects, with no members of its own.
 */
namespace Meldanix.Core
{
	public sealed class ScanQueueERPSystemMappingList : Meldanix.Data.Legacy.DataObjectList<ScanQueueERPSystemMapping>
	{
		#region Initializer

		public ScanQueueERPSystemMappingList() {}

		#endregion
	}
}
