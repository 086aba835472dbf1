/*
 * Pairs a stored count with a list of NoteModel entries, both held in a backing element. The list
 * is wrapped in a fresh ModelListBase on each read.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// The notes of a document and how many there are.
    /// </summary>
    public class NotesInfoProperties : ModelBase
    {
        public NotesInfoProperties()
        {
        }
        public NotesInfoProperties(Meldanix.Types.Element e)
            : base(e)
        {
        }
        /// <summary>
        /// Stored separately from Notes and not derived from it, so setting one does not update the
        /// other.
        /// </summary>
        public long NotesCount
        {
            get { return GetValue<long>("NotesCount"); }
            set { SetValue("NotesCount", value); }
        }
        public Meldanix.Common.Core.ModelListBase<NoteModel> Notes
        {
            get { return new Meldanix.Common.Core.ModelListBase<NoteModel>(GetValue<Meldanix.Types.ElementList>("Notes")); }
            set { SetValue("Notes", value == null ? null : value.BackingElementList); }
        }
    }
}
