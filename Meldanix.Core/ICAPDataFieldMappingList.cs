/*
 * Typed list of ICAPDataFieldMapping objects, with no members of its own.
 */
namespace Meldanix.Core
{
	public sealed class ICAPDataFieldMappingList : Meldanix.Data.Legacy.DataObjectList<ICAPDataFieldMapping>
	{
		#region Initializer

		public ICAPDataFieldMappingList() {}

		#endregion
	}
}
