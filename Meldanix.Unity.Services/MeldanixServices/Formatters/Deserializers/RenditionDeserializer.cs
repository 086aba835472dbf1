using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.Rendition.
    /// </summary>
    internal class RenditionDeserializer : FullDeserializer<Rendition, RenditionList>
    {
        /// <summary>
        /// The revision object used when deserializing Rendition objects.
        /// </summary>
        public Revision Revision { get; set; } = null;

        /// <summary>
        /// Constructs a new default RenditionDeserializer instance.
        /// </summary>
        /// <param name="application">The application to be used with the deserializer.</param>
        public RenditionDeserializer(Application application)
            : base(application)
        {
        }

        /// <inheritdoc />
        public override RenditionList CreateItemList()
        {
            return new RenditionList();
        }

        /// <inheritdoc />
        public override Rendition Deserialize(Element element)
        {
            // A missing "FileType" gives ID 0, which is then looked up like any other ID.
            long fileTypeID = element.GetID("FileType", 0);
            var fileType = Application.Core.FileTypes.Find(fileTypeID);

            // Revision is whatever the caller set beforehand and may still be null; every
            // rendition made by this instance shares it.
            return new Rendition(Application, Revision, fileType)
            {
                Comment = element.GetString("Comment", null),
                CreatedByUserID = element.GetID("CreatedBy", 0),
                CreationDate = element.GetDateTime("CreationDate", default(System.DateTime)),
                NumberOfPages = element.GetLong("NumberOfPages", 0L),
                FileExtension = element.GetString("FileExtension", null)
            };
        }
    }
}
