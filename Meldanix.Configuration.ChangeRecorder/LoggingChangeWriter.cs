/*
 * Logs each ChangeEvent that has items under the "Change Tracking" profile at Information level: a
 * header line naming the user and source, then one line per item.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Configuration.ChangeRecorder
{
	public class LoggingChangeWriter : IChangeWriter
	{
		private ILogger _logger;
		private const string _changeTrackingProfile = "Change Tracking";
		public string ChangeTrackingProfile => _changeTrackingProfile;

		public LoggingChangeWriter(ILogger logger)
		{
			_logger = logger;
		}


		public void PersistChangeEvent(ChangeEvent set)
		{
			if (set.QueuedChanges.HasItems())
			{
				string message = $"Change made by User {set.User.DisplayName} ({set.User.ID}) from {set.Source.ToString()}";
				_logger.LogWithProfile(LogLevel.Information, ChangeTrackingProfile, message);
				// Items are logged in queue order after the header, so the header introduces the
				// lines that follow it.
				foreach (var changeEvent in set.QueuedChanges)
				{
					LogEvent(changeEvent);
				}
			}
		}
		private void LogEvent(IChangeEventItem changeEvent)
		{
			_logger.LogWithProfile(LogLevel.Information, ChangeTrackingProfile, changeEvent.GetEventDescription());
		}
	}
}
