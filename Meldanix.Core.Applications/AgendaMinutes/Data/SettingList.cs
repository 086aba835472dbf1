using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	/// <summary>
	/// This class represents a list of settings objects
	/// </summary>
	public class SettingList : DataObjectList<Settings>
	{
	}
}
