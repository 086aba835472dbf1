/*
 * Data holders for a single note, its display settings and a font description, with no behavior of
 * their own. NoteInstance carries its NoteDisplaySettings through the display property. None of
 * the properties is initialized, so reference members start as null and numbers and flags start at
 * 0 or false.
 */
using System.Web.Script.Serialization;

namespace Meldanix.Controls.Web
{
    public class NoteInstance
    {
        public long id { get; set; }

        public string title { get; set; }

        public string text { get; set; }

        public bool isEmpty { get; set; }

        public string createdDate { get; set; }

        public string createdByUser { get; set; }

        public bool allowModify { get; set; }

        public bool allowDelete { get; set; }

        public bool isFirstViewing { get; set; }

        /// <summary>
        /// Null until assigned, so callers must check it before reading position or color settings.
        /// </summary>
        public NoteDisplaySettings display { get; set; }

        public long flags { get; set; }

        public bool isNew { get; set; }

        public bool isDeleted { get; set; }

        public long stapleDocumentID { get; set; }

        public bool isAnnotation { get; set; }

        public long flavor { get; set; }

        public long noteType { get; set; }

        public bool alwaysPrint { get; set; }

        public bool neverPrint { get; set; }
    }

    public class NoteDisplaySettings
    {
        public long flags { get; set; }

        public string hexColor { get; set; }

        public bool useLightText { get; set; }

        public long iconID { get; set; }

        public bool hideWindow { get; set; }

        public bool remainsInViewer { get; set; }

        public long unscaledX { get; set; }

        public long unscaledY { get; set; }

        public long unscaledHeight { get; set; }

        public long unscaledWidth { get; set; }

        public bool displayNoteOpen { get; set; }

        public bool movable { get; set; }

        public long fontID { get; set; }
    }

    /// <summary>
    /// A standalone font description; nothing in these classes links it to a note.
    /// </summary>
    public class NoteFont
    {
        public long ID { get; set; }

        public string faceName { get; set; }

        public int height { get; set; }

        public int weight { get; set; }

        public bool strikethrough { get; set; }

        public bool underline { get; set; }

        public bool italic { get; set; }
    }
}
