using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.Revision.
    /// </summary>
    internal class RevisionDeserializer : FullDeserializer<Revision, RevisionList>
    {
        /// <summary>
        /// The document object used when deserializing Revision objects.
        /// </summary>
        public Document Document { get; set; } = null;

        /// <summary>
        /// Constructs a new default RevisionDeserializer instance.
        /// </summary>
        /// <param name="application">The application to be used with the deserializer.</param>
        public RevisionDeserializer(Application application)
            : base(application)
        {
        }

        /// <inheritdoc />
        public override RevisionList CreateItemList()
        {
            return new RevisionList();
        }

        /// <inheritdoc />
        public override Revision Deserialize(Element element)
        {
            long iD = element.GetID("ID", 0);
            // The revision is created before its renditions so that each rendition can point back
            // to it.
            var newRevision = new Revision(Application, iD, Document);

            var renditionDeserializer = new RenditionDeserializer(Application) { Revision = newRevision };
            // This is a direct cast, so a "renditions" value of another type throws; a missing one
            // gives null and an empty list below.
            var renditionList = (ElementList)element.GetProperty("renditions");
            newRevision.Renditions = (renditionList != null) ?
                                  renditionDeserializer.DeserializeList(renditionList) :
                                  renditionDeserializer.CreateItemList();

            long defaultRenditionFileTypeId = element.GetID("DefaultRenditionFileType", 0);
            // The default rendition is found by the file type ID among the revision's own
            // renditions, so it is null when no rendition matches.
            newRevision.DefaultRendition = newRevision?.Renditions?.Find(defaultRenditionFileTypeId);

            return newRevision;
        }
    }
}
