
/*
 * Builds a Document from a service element. Scalar fields are read first, and then each child list
 * is passed to its own deserializer. Keyword record and note deserializers are created once per
 * instance and reused for every document. Revision and version deserializers are created on each
 * call because they carry state for one document: the owning document and its revision list.
 * Versions depend on revisions, so revisions must be deserialized first.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Rebuilds a document together with its keyword records, notes, revisions and versions.
    /// </summary>
    internal class DocumentDeserializer : FullDeserializer<Document, DocumentList>
    {
        /// <summary>
        /// Created once in the constructor and reused for every document this instance reads.
        /// </summary>
        private KeywordRecordDeserializer KeywordRecordDeserializer { get; }
        private NoteDeserializer NoteDeserializer { get; }

        public DocumentDeserializer(Application application) : base(application)
        {
            // Application comes from the base constructor, which has already run through
            // base(application).
            NoteDeserializer = new NoteDeserializer(Application);
            KeywordRecordDeserializer = new KeywordRecordDeserializer(Application);
        }

        public override DocumentList CreateItemList()
        {
            return new DocumentList();
        }

        public override Document Deserialize(Meldanix.Types.Element element)
        {
            // Element names differ from property names for the creator ("CreatedBy") and the
            // document type ("DocumentType"). Status falls back to Active.
            var document = new Document(Application)
            {
                AllowVersioning = element.GetBool("AllowVersioning"),
                CreatedByUserID = element.GetID("CreatedBy"),
                DateStored = element.GetDateTime("DateStored"),
                DocumentDate = element.GetDateTime("DocumentDate"),
                DocumentTypeID = element.GetID("DocumentType"),
                ID = element.GetID("ID"),
                LatestAllowedRevisionID = element.GetID("LatestAllowedRevisionID"),
                MaximumRevisionID = element.GetID("MaximumRevisionID"),
                Name = element.GetName("Name"),
                Status = element.GetEnum("Status", DocumentStatus.Active),
            };

            // A null property value casts to null and is caught by the checks below. A value of
            // any other type would throw on these direct casts.
            var KeywordRecords = (Meldanix.Types.ElementList)element.Properties["KeywordRecords"];
            var notes = (Meldanix.Types.ElementList)element.Properties["Notes"];
            var revisions = (Meldanix.Types.ElementList)element.Properties["Revisions"];

            // Each child list is deserialized only when present, and a missing list leaves that
            // property unset.
            if (KeywordRecords != null)
            {
                document.KeywordRecords = KeywordRecordDeserializer.DeserializeList(KeywordRecords);
            }
            if (notes != null)
            {
                document.Notes = NoteDeserializer.DeserializeList(notes);
            }
            if (revisions != null)
            {
                // Revisions are given the owning document.
                var revisionDs = new RevisionDeserializer(Application) { Document = document };

                // The revision deserializer holds this document, so each revision is linked to its
                // owner as it is built.
                document.Revisions = revisionDs.DeserializeList(revisions);
                // Versions are read only when revisions exist, since they are resolved against the
                // revision list.
                var versions = (Meldanix.Types.ElementList)element.Properties["versions"];
                if (versions != null)
                {
                    // Versions are given the revision list that was just assigned. Moving this
                    // line above the revision step would hand them an unset list.
                    document.Versions = new VersionDeserializer(Application) { RevisionList = document.Revisions }
                    .DeserializeList(versions);
                }
            }
            // Any child list that was missing from the element keeps whatever value the Document
            // constructor gave it.
            return document;
        }
    }
}
