using System;
using System.Globalization;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Provides the default text context for a note created while disconnected, from the locally
    /// stored user.
    /// </summary>
    internal sealed class DisconnectedNoteDefaultTextContext : NoteDefaultTextContext
    {
        /// <summary>
        /// A null user gives empty user names and the invariant culture. A given user uses the
        /// current thread culture.
        /// </summary>
        public DisconnectedNoteDefaultTextContext(UserInfoDataObject user, string defaultText, DateTime createDateTime)
        {
            this.InitialDefaultText = (defaultText == null) ? string.Empty : defaultText;
            this.UserName = (user == null) ? string.Empty : user.Name;
            this.UserRealName = (user == null) ? string.Empty : user.RealName;
            this.NoteCreationDateTime = createDateTime;
            this.CultureInfo = (user == null) ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
        }
    }
}
