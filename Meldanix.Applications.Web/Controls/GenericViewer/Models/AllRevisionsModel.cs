using System.Collections.Generic;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Types.Serialization;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    /// <summary>
    /// Class that models the revision renditions for the doc viewer
    /// Rev Rends correspond to rendered versions of a specific revision
    /// </summary>
    [ElementClass]
    public class RevisionsRenditionsModel
    {
        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        private static ElementBuilder<RevisionsRenditionsModel> _revisionsRendtionsModelBuilder =
            ElementBuilderFactory.GetElementBuilder<RevisionsRenditionsModel>();

        /// <summary>
        /// Deserializer for the RevisionRendition ElementList
        /// </summary>
        private static ElementDeserializer<RenditionModel> _revisionRenditionDeserializer =
            ElementSerializerFactory.BuildDeserializer<RenditionModel>()
                .SetProperty("documentId")
                .SetProperty("revisionId")
                .SetProperty("fileTypeId")
                .SetProperty("fileTypeName")
                .SetProperty("displayTypeId")
                .SetProperty("comment")
                .CreateDeserializer();

        private List<RenditionModel> _RevisionsRenditionModels;

        public List<RenditionModel> RevisionsRenditionModels
        {
            get
            {
                // Cached once; if RevisionRenditions is replaced later this list goes stale.
                if (_RevisionsRenditionModels == null)
                    _RevisionsRenditionModels = _revisionRenditionDeserializer.CreateFromElementList(RevisionRenditions);
                return _RevisionsRenditionModels;
            }
        }

        public ElementList RevisionRenditions { get; set; }

        /// <summary>
        /// Ensures that all internal element lists are initialized
        /// </summary>
        public RevisionsRenditionsModel()
            : base()
        {
            // Starts with an empty list so Serialize and the lazy list never see null on a freshly
            // built model.
            RevisionRenditions = new ElementList();
        }

        /// <summary>
        /// Serializes a RevisionsRenditionsModel into an Element, including the revision renditions.
        /// </summary>
        /// <param name="revisionsRenditionsModel">The RevisionsRenditionsModel to serialize.</param>
        /// <returns>The serialized RevisionsRenditionsModel.</returns>
        public static Element Serialize(RevisionsRenditionsModel revisionsRenditionsModel)
        {
            var element = _revisionsRendtionsModelBuilder.CreateElement(revisionsRenditionsModel);
            // The builder skips ElementLists, so this key must match the one read in Deserialize.
            element["revisionRenditions"] = revisionsRenditionsModel.RevisionRenditions;
            return element;
        }

        public static RevisionsRenditionsModel Deserialize(IElement element)
        {
            // Throws InvalidCastException if the element is not a concrete Element.
            Element serializedElement = (Element) element;
            var revisionsRenditionsModel = _revisionsRendtionsModelBuilder.CreateFromElement(serializedElement);
            // Special handling for ElementLists since ElementBuilder doesn't handle that
            revisionsRenditionsModel.RevisionRenditions = serializedElement["revisionRenditions"] as ElementList;
            return revisionsRenditionsModel;
        }
    }

    /// <summary>
    /// Property names must match those registered with the rendition deserializer, which maps them
    /// by name.
    /// </summary>
    public class RenditionModel
    {
        public string comment { get; set; }

        public long displayTypeId { get; set; }

        public long documentId { get; set; }

        public long fileTypeId { get; set; }

        public string fileTypeName { get; set; }

        public long revisionId { get; set; }
    }
}
