using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    /// <summary>
    /// Model for collaboration properties
    /// </summary>
    [ElementClass]
    public class CollaborationModel
    {
        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        static ElementBuilder<CollaborationModel> _collaborationModelBuilder =
            ElementBuilderFactory.GetElementBuilder<CollaborationModel>();

        /// <summary>
        /// Collaboration doc count
        /// </summary>
        [ElementField]
        public long ThreadCount { get; set; }

        /// <summary>
        /// Serializes a CollaborationModel into an Element
        /// </summary>
        /// <param name="d">The CollaborationModel to serialize.</param>
        /// <returns>The serialized CollaborationModel.</returns>
        public static Element Serialize(CollaborationModel d)
        {
            // Only fields marked ElementField are written, here just ThreadCount.
            return _collaborationModelBuilder.CreateElement(d);
        }

        /// <summary>
        /// Deserializes an Element into a CollaborationModel.
        /// </summary>
        /// <param name="element">The serialized Element to deserialize.</param>
        /// <returns>The deserialized CollaborationModel.</returns>
        public static CollaborationModel Deserialize(IElement element)
        {
            // Throws InvalidCastException if the element is not a concrete Element.
            Element serializedElement = (Element)element;
            return _collaborationModelBuilder.CreateFromElement(serializedElement);
        }
    }
}
