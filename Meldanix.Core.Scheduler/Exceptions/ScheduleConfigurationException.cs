using System;

namespace Meldanix.Core.Scheduler.Exceptions
{
	/// <summary>
	/// Exception is thrown when a Schedule has an invalid configuration.
	/// </summary>
	class ScheduleConfigurationException : System.ApplicationException
	{
		/// <summary>
		/// Holds the schedule item that failed validation together with an error code, so callers
		/// can report which schedule was wrong and why.
		/// </summary>
		ScheduleItem _scheduleItem;
		Core.Scheduler.Enumerations.SchedulerErrorCodes _errorCode;
		/// <summary>
		/// Initializes an instance of the ScheduleConfigurationException class.
		/// </summary>
		///
		/// <param name="message">
		/// A message associated with this exception.
		/// </param>
		/// 
		/// <param name="scheduleitem">
		/// The schedule item that was configured incorrectly.
		/// </param>
		public ScheduleConfigurationException(ScheduleItem scheduleitem, Core.Scheduler.Enumerations.SchedulerErrorCodes errorcode, String message) : base(message)
		{
			_scheduleItem = scheduleitem;
			_errorCode = errorcode;
		}

		/// <summary>
		/// The schedule item that generated this exception.
		/// </summary>
		public ScheduleItem ScheduleItem
		{
			get { return _scheduleItem; }
		}

		/// <summary>
		/// The scheduler error code resulting from exception.
		/// </summary>
		public Core.Scheduler.Enumerations.SchedulerErrorCodes ErrorCode
		{
			get { return _errorCode; }
		}
	}
}
