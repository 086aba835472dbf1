/*
 * Typed list of ICAPAiTagStats objects, as built by that type's loader.
 */
namespace Meldanix.Core
{
	public sealed class ICAPAiTagStatsList : Meldanix.Data.Legacy.DataObjectList<ICAPAiTagStats>
	{
		#region Initializer

		public ICAPAiTagStatsList() {}

		#endregion
	}
}
