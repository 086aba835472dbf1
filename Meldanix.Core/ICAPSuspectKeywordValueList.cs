/*
 * Typed list of ICAPSuspectKeywordValue objects, with no members of its own.
 */
namespace Meldanix.Core
{
	public class ICAPSuspectKeywordValueList : Meldanix.Data.Legacy.DataObjectList<ICAPSuspectKeywordValue>
	{
		#region Initializer

		public ICAPSuspectKeywordValueList() {}

		#endregion
	}
}
