/*
 * Fills the note default-text context from a session: the default text, the user's login and real
 * name, the note's creation time and the culture used for date symbols.
 */
using System;
using System.Globalization;

namespace Meldanix.Core
{
    /// <summary>
    /// Provides the default text context for a note in OnBase.
    /// </summary>
    internal sealed class CoreNoteDefaultTextContext : NoteDefaultTextContext
    {
        public CoreNoteDefaultTextContext(Session session, string defaultText, DateTime createDateTime)
        {
            this.InitialDefaultText = (defaultText == null) ? string.Empty : defaultText;
            // Without a session both names are empty and the invariant culture replaces the
            // current one.
            this.UserName = (session == null) ? string.Empty : session.User.Name;
            this.UserRealName = (session == null) ? string.Empty : session.User.RealName;
            this.NoteCreationDateTime = createDateTime;
            this.CultureInfo = (session == null) ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
        }
    }
}
