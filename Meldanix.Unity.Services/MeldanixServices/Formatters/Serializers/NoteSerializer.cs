/*
 * Writes a Note as a single note element holding its size, position and page. It also holds the
 * IDs of the note, its type, document, revision and creator, plus any stapled document, along with
 * the text, title, flags and creation date. The creation date is sent as an epoch number and the
 * flags as a long, so the element holds plain numeric values for both.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
    internal class NoteSerializer : FullSerializer<Note>
    {
        protected override string ElementListName => "note";

        public NoteSerializer()
        {
        }

        public override Meldanix.Types.Element Serialize(Note item)
        {
            var el = new Meldanix.Types.Element("note");

            el.SetProperty("Height", item.Height);
            el.SetProperty("Width", item.Width);
            el.SetProperty("XPosition", item.XPosition);
            el.SetProperty("YPosition", item.YPosition);
            el.SetProperty("StapledDocumentID", item.StapledDocID);
            // OtherStapleID takes the staple ID of the stapled document, which is separate from
            // StapledDocumentID.
            el.SetProperty("OtherStapleID", item.StapledDocumentStapleID);
            el.SetProperty("TypeID", item.NoteTypeID);
            el.SetProperty("CreationDate", Meldanix.Public.Utility.DateTimeToEpoch(item.CreationDate));
            el.SetProperty("PageNumber", item.PageNumber);
            el.SetProperty("ID", item.ID);
            el.SetProperty("DocumentRevisionID", item.DocRevisionID);
            el.SetProperty("DocumentID", item.DocumentID);
            el.SetProperty("Text", item.Text);
            el.SetProperty("CreatedBy", item.CreatedByUserID);
            el.SetProperty("Flags", (long)item.Flags);
            el.SetProperty("Title", item.Title);

            return el;
        }

    }
}
