using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    /// <summary>
    /// Model for MediaFileModel
    /// </summary>
    [ElementClass]
    public class MediaFileModel
    {
        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        static ElementBuilder<MediaFileModel> _mediaFileModelBuilder =
            ElementBuilderFactory.GetElementBuilder<MediaFileModel>();

        /// <summary>
        /// MediaFileModel length
        /// </summary>
        [ElementField]
        public long FileLength { get; set; }

        /// <summary>
        /// MediaFileModel FileStreamID
        /// </summary>
        [ElementField]
        public string FileStreamID { get; set; }

        /// <summary>
        /// Serializes a MediaFileModel into an Element.  This includes all of the FileStreamID
        /// and FileSize to send to the client.
        /// </summary>
        /// <param name="d">The MediaFileModel to serialize.</param>
        /// <returns>The serialized MediaFileModel.</returns>
        public static Element Serialize(MediaFileModel d)
        {
            // FileLength and FileStreamID are the only fields written; both carry ElementField.
            var element = _mediaFileModelBuilder.CreateElement(d);

            return element;
        }

        /// <summary>
        /// Deserializes an Element into a MediaFileModel 
        /// </summary>
        /// <param name="element">The serialized Element to deserialize.</param>
        /// <returns>The deserialized MediaFileModel.</returns>
        public static MediaFileModel Deserialize(IElement element)
        {
            // Throws InvalidCastException if the element is not a concrete Element.
            Element serializedElement = (Element)element;
            return _mediaFileModelBuilder.CreateFromElement(serializedElement);
        }
    }
}
