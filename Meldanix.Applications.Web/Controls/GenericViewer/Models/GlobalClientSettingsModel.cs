using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    /// <summary>
    /// Model for Global Client Settings
    /// </summary>
    [ElementClass]
    public class GlobalClientSettingsModel
    {
        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        static ElementBuilder<GlobalClientSettingsModel> _globalClientSettingsModelBuilder =
            ElementBuilderFactory.GetElementBuilder<GlobalClientSettingsModel>();

        /// <summary>
        /// If ows allows overlay unstamped revisions
        /// </summary>
        [ElementField]
        public bool AllowMarkupsWithoutRevisionStamp { get; set; }

        /// <summary>
        /// Serializes a GlobalClientSettingsModel into an Element.  This includes all of the Properties
        /// to send to the client.
        /// </summary>
        /// <param name="globalClientSettingProperties">The GlobalClientSettingsModel to serialize.</param>
        /// <returns>The serialized GlobalClientSettingsModel.</returns>
        public static Element Serialize(GlobalClientSettingsModel globalClientSettingProperties)
        {
            // Only ElementField properties are written, here the single markup flag.
            var element = _globalClientSettingsModelBuilder.CreateElement(globalClientSettingProperties);

            return element;
        }

        /// <summary>
        /// Deserializes an Element into a GlobalClientSettingsModel 
        /// </summary>
        /// <param name="element">The serialized Element to deserialize.</param>
        /// <returns>The deserialized GlobalClientSettingsModel.</returns>
        public static GlobalClientSettingsModel Deserialize(IElement element)
        {
            // Throws InvalidCastException if the element is not a concrete Element.
            Element serializedElement = (Element)element;
            return _globalClientSettingsModelBuilder.CreateFromElement(serializedElement);
        }
    }
}
