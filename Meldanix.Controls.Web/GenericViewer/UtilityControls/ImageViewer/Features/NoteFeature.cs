/*
 * Describes the note options of the viewer: the group's own flags, child switches for adding and
 * viewing notes, and a separate read-only flag.
 */
#nullable enable

namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features
{
    #pragma warning disable SA1649 // File name must match first type name
    public class NoteFeature : Feature
    #pragma warning restore SA1649 // File name must match first type name
    {
        #pragma warning disable SA1205 // Partial elements should declare access
        public Feature addNote { get; set; }
        public Feature viewNotes { get; set; }
        /// <summary>
        /// Kept apart from the child switches; the constructor leaves it at its default, false.
        /// </summary>
        public bool isReadOnly { get; set; }
        #pragma warning restore SA1205 // Partial elements should declare access

        public NoteFeature()
        {
            addNote = new Feature();
            viewNotes = new Feature();
        }
    }
}
