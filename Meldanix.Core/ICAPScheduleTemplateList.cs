/*
 * Typed list of ICAPScheduleTemplate objects, with no members of its own.
 */
namespace Meldanix.Core
{
	public sealed class ICAPScheduleTemplateList : Meldanix.Data.Legacy.DataObjectList<ICAPScheduleTemplate>
	{
		#region Initializer

		public ICAPScheduleTemplateList() {}

		#endregion
	}
}
