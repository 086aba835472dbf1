using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    /// <summary>
    /// Thrown when the form behind an agenda item cannot be loaded.
    /// </summary>
    public class AgendaItemFormDoesntExistException : MeldanixException
    {
        // Private members
        private const string _errorCode = "AGENDA_ITEM_FORM_DOESNT_EXIST";

        public AgendaItemFormDoesntExistException(string message)
            : base(message, _errorCode, 0) { }
    }
}
