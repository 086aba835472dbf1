/*
 * Exposes a note's stored values as typed properties, each read and written under a string key
 * through ModelBase's GetValue and SetValue. The note type is a nested model wrapped around its
 * own element. The display flags are an enum kept as a long. Permissions and print options are
 * plain stored values; this class computes none of them and enforces none of them.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// A note of a document as the viewer shows it, with what the current user may do with it.
    /// </summary>
    public class NoteModel : ModelBase
    {
        public NoteModel()
        {
        }
        public NoteModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public NoteTypeModel NoteType
        {
            // A new NoteTypeModel is built around the stored element on every read, so two reads
            // never return the same object reference. Assigning null stores a null element.
            get { return new NoteTypeModel(GetValue<Meldanix.Types.Element>("NoteType")); }
            set { SetValue("NoteType", value == null ? null : value.BackingElement); }
        }
        public long Id
        {
            get { return GetValue<long>("Id"); }
            set { SetValue("Id", value); }
        }
        public string Title
        {
            get { return GetValue<string>("Title"); }
            set { SetValue("Title", value); }
        }
        public string Text
        {
            get { return GetValue<string>("Text"); }
            set { SetValue("Text", value); }
        }
        public string CreatorName
        {
            get { return GetValue<string>("CreatorName"); }
            set { SetValue("CreatorName", value); }
        }
        public System.DateTime CreationDateTime
        {
            get { return GetValue<System.DateTime>("CreationDateTime"); }
            set { SetValue("CreationDateTime", value); }
        }
        public bool DisplayOnAllPages
        {
            get { return GetValue<bool>("DisplayOnAllPages"); }
            set { SetValue("DisplayOnAllPages", value); }
        }
        public bool AlwaysPrints
        {
            get { return GetValue<bool>("AlwaysPrints"); }
            set { SetValue("AlwaysPrints", value); }
        }
        /// <summary>
        /// Stored independently of AlwaysPrints; nothing in this class stops both from being true
        /// at once.
        /// </summary>
        public bool NeverPrints
        {
            get { return GetValue<bool>("NeverPrints"); }
            set { SetValue("NeverPrints", value); }
        }
        public bool DisplayOnAllRevisions
        {
            get { return GetValue<bool>("DisplayOnAllRevisions"); }
            set { SetValue("DisplayOnAllRevisions", value); }
        }
        /// <summary>
        /// CanModify and CanDelete only report what was stored. Nothing here checks them before a
        /// change is made through the setters.
        /// </summary>
        public bool CanModify
        {
            get { return GetValue<bool>("CanModify"); }
            set { SetValue("CanModify", value); }
        }
        public bool CanDelete
        {
            get { return GetValue<bool>("CanDelete"); }
            set { SetValue("CanDelete", value); }
        }
        public long PageId
        {
            get { return GetValue<long>("PageId"); }
            set { SetValue("PageId", value); }
        }
        public bool AllowPrivacyOptions
        {
            get { return GetValue<bool>("AllowPrivacyOptions"); }
            set { SetValue("AllowPrivacyOptions", value); }
        }
        public Meldanix.NoteDisplayFlags NoteFlags
        {
            // Kept as a long and cast in both directions. The enum cast does not validate, so a
            // stored number with bits outside the named NoteDisplayFlags members comes back
            // unchanged.
            get { return (Meldanix.NoteDisplayFlags)GetValue<long>("NoteFlags"); }
            set { SetValue("NoteFlags", (long)value); }
        }
        public long StapledDocumentId
        {
            get { return GetValue<long>("StapledDocumentId"); }
            set { SetValue("StapledDocumentId", value); }
        }
        public long StapledPageId
        {
            get { return GetValue<long>("StapledPageId"); }
            set { SetValue("StapledPageId", value); }
        }
    }
}
