/*
 * Typed list of ICAPAiTags items, adding no members.
 */
namespace Meldanix.Core
{
	public sealed class ICAPAiTagsList : Meldanix.Data.Legacy.DataObjectList<ICAPAiTags>
	{
		#region Initializer

		public ICAPAiTagsList() {}

		#endregion

	/* END CLASS DEFINITION ICAPAiTagsList */
	}
}
