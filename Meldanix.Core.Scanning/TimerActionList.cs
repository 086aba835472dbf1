using Meldanix.Data.Legacy;

namespace Meldanix.Core.Scanning
{
	/// <summary>
	/// Represents a list of timer action instances.
	/// </summary>
	/// <seealso cref="Meldanix.Core.Scanning.TimerAction" />
	public class TimerActionList : DataObjectList<TimerAction>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TimerActionList"/> class.
		/// </summary>
		public TimerActionList() :
			base()
		{
		}
	}
}
