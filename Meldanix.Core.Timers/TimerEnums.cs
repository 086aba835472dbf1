/*
 * Enumerations for timer schedules and run state; TimerBase moves TimerStatus through Running,
 * Paused and Stopped, and sets WorkStatus to Processing while a handler runs.
 */
using System.Xml.Serialization;

namespace Meldanix.Core.Timers
{
	public enum DaysOfWeek
	{
	  NotApplicable = 0,
	  /// <summary>
	  /// Each day is its own bit, so days OR together into one value: Monday | Friday = 34.
	  /// </summary>
	  Sunday = 1,   Monday = 2,   Tuesday = 4,   Wednesday = 8,   Thursday = 16,   Friday = 32,   Saturday = 64	
	}; 

	public enum IntervalUnit 
	{
		None = -2, Second = -1, Minute = 0, Hour = 1, Day = 2 
	};

	public enum TimerAdjustments
	{
		None = 0,
		NextBusinessDay = 1,
		PreviousBusinessDay = 2
	}
	public enum TimerStatus
	{
		Stopped = 0, Running = 1, Paused = 2
	}

	public enum TimerType
	{
		RecurringDay = 0, RecurringInterval = 1
	}

	public enum TimerUnit 
	{
		Second = 0, Minute = 1, Hour = 2, Day = 3, Week = 4, Month = 5
	};

	public enum WorkStatus
	{
		Idle = 1, Processing = 2
	}
}
