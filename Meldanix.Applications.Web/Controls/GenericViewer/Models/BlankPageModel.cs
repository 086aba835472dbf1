/*
 * Moves a list of blank pages to and from the viewer's element format: the raw ElementList travels
 * under the "blankPages" key, and BlankPageModel objects holding only an id are built from it on
 * first read.
 */
using System.Collections.Generic;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Types.Serialization;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    [ElementClass]
    public class BlankPagesModel
    {
        /// <summary>
        /// Copies only the "id" property of each list entry into BlankPageModel.id.
        /// </summary>
        static ElementDeserializer<BlankPageModel> _blankPageDeserializer =
            ElementSerializerFactory.BuildDeserializer<BlankPageModel>()
                .SetProperty("id")
                .CreateDeserializer();

        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        static ElementBuilder<BlankPagesModel> _blankPagesModelBuilder =
            ElementBuilderFactory.GetElementBuilder<BlankPagesModel>();

        /// <summary>
        /// Filled on the first read of BlankPagesModels, so assigning BlankPages after that does
        /// not rebuild it.
        /// </summary>
        private List<BlankPageModel> _BlankPagesModels;

        public List<BlankPageModel> BlankPagesModels
        {
            get
            {
                if (_BlankPagesModels == null)
                {
                    _BlankPagesModels = _blankPageDeserializer.CreateFromElementList(BlankPages);
                }
                return _BlankPagesModels;
            }
        }

        public ElementList BlankPages { get; set; }

        public static Element Serialize(BlankPagesModel blankPagesModel)
        {
            var element = _blankPagesModelBuilder.CreateElement(blankPagesModel);
            // The builder does not write ElementLists, so the list is attached here under the same
            // key Deserialize reads.
            element["blankPages"] = blankPagesModel.BlankPages;
            return element;
        }

        public static BlankPagesModel Deserialize(IElement element)
        {
            // This cast throws if the element is not an Element.
            Element serializedElement = (Element) element;
            var blankPagesModel = _blankPagesModelBuilder.CreateFromElement(serializedElement);
            // Special handling for ElementLists since ElementBuilder doesn't handle that
            blankPagesModel.BlankPages = serializedElement["blankPages"] as ElementList;
            return blankPagesModel;
        }
    }

    public class BlankPageModel
    {
        public long id { get; set; }
    }
}
