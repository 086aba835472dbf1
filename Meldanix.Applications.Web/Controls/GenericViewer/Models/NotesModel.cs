using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Types.Serialization;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    /// <summary>
    /// Model for note properties
    /// </summary>
    [ElementClass]
    public class NotesModel
    {
        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        static ElementBuilder<NotesModel> _notesModelBuilder =
            ElementBuilderFactory.GetElementBuilder<NotesModel>();

        /// <summary>
        /// Note Types 
        /// </summary>
        public ElementList annotationTypesElementList { get; set; }

        /// <summary>
        /// HasNoteTypes 
        /// </summary>
        [ElementField]
        public bool HasNoteTypes { get; set; }

        /// <summary>
        /// Create Staple Flag
        /// </summary>
        [ElementField]
        public bool CreateStaple { get; set; }

        /// <summary>
        /// Serializes a NotesModel into an Element, including the annotation types.
        /// </summary>
        /// <param name="noteProperties">The NotesModel to serialize.</param>
        /// <returns>The serialized NotesModel.</returns>
        public static Element Serialize(NotesModel noteProperties)
        {
            var element = _notesModelBuilder.CreateElement(noteProperties);
            // The annotation type list has no ElementField, so it is stored under
            // "annotationTypes" by hand and Deserialize must read the same key.
            element["annotationTypes"] = noteProperties.annotationTypesElementList;
            return element;
        }

        /// <summary>
        /// Deserializes an Element into a NotesModel.
        /// </summary>
        /// <param name="element">The serialized Element to deserialize.</param>
        /// <returns>The deserialized NotesModel.</returns>
        public static NotesModel Deserialize(IElement element)
        {
            // Throws InvalidCastException if the element is not a concrete Element.
            Element serializedElement = (Element)element;
            var notesModel = _notesModelBuilder.CreateFromElement(serializedElement);
            // Special handling for ElementLists since ElementBuilder doesn't handle that
            notesModel.annotationTypesElementList = serializedElement["annotationTypes"] as ElementList;
            return notesModel;
        }
    }
}
