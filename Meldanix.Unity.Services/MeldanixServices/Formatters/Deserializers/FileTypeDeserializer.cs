using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes FileType objects.
    /// </summary>
    internal class FileTypeDeserializer : FullDeserializer<FileType, FileTypeList>
    {
        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="app">Application associated with the deserialized object.</param>
        public FileTypeDeserializer(Application app) : base(app)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new, empty list of FileType objects.
        /// </summary>
        /// <returns>New, empty FileTypeList object.</returns>
        public override FileTypeList CreateItemList()
        {
            return new FileTypeList(Application);
        }

        /// <summary>
        /// Deserializes the serialized form of an FileType object into
        /// an FileType object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized FileType object.</param>
        /// <returns>New FileType object.</returns>
        public override FileType Deserialize(Element element)
        {
            // The enum comes from the "DisplayID" key; when that key is missing, DisplayType is
            // Undefined.
            return new FileType(Application) 
            { 
                ID = element.GetID("ID"), 
                Name = element.GetName("Name"), 
                MimeType = element.GetString("MIMEType"), 
                Extension = element.GetString("Extension"), 
                DisplayType = element.GetEnum<DisplayType>("DisplayID", DisplayType.Undefined)
            };
        }

        #endregion
    }
}
