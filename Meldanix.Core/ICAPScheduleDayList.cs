/*
 * Typed list of ICAPScheduleDay objects, with no members of its own.
 */
namespace Meldanix.Core
{
	public sealed class ICAPScheduleDayList : 
		Meldanix.Data.Legacy.DataObjectList<ICAPScheduleDay>
	{
		#region Initializer

		public ICAPScheduleDayList() {}

		#endregion
	}
}
