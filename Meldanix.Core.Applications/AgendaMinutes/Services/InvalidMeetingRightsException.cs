using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    /// <summary>
    /// Thrown when the user lacks the privileges a meeting operation needs.
    /// </summary>
    public class InvalidMeetingRightsException : MeldanixException
    {
        // Private members
        private const string _errorCode = "INVALID_MEETING_RIGHTS";

        public InvalidMeetingRightsException(string message)
            : base(message, _errorCode, 0) { }
    }
}
