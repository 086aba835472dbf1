using System;
using System.Globalization;

namespace Meldanix
{
    /// <summary>
    /// What NoteDefaultTextGenerator needs to expand a note type's default text for a new note:
    /// the text itself, the creating user and the note's creation time. The core and the
    /// disconnected core each derive one from their own session or user.
    /// </summary>
    public abstract class NoteDefaultTextContext
    {
        /// <summary>The note type's default text, symbols not yet expanded.</summary>
        public string InitialDefaultText { get; protected set; }

        /// <summary>The creating user's login name.</summary>
        public string UserName { get; protected set; }

        /// <summary>The creating user's real name; may be empty.</summary>
        public string UserRealName { get; protected set; }

        public DateTime NoteCreationDateTime { get; protected set; }

        /// <summary>The culture the date symbols are written in.</summary>
        public CultureInfo CultureInfo { get; protected set; }
    }
}
