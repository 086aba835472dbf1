using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    /// <summary>
    /// Thrown when no meeting has the requested ID.
    /// </summary>
    public class MeetingNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "MEETING_NOT_FOUND";

        public MeetingNotFoundException(string message)
            : base(message, _errorCode, 0) { }
    }
}
