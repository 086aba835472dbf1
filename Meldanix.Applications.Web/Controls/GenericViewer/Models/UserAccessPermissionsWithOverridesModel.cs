using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    /// <summary>
    /// Model for user access permissions with overrides.
    /// The naming conventions for these variables are different because these
    /// are carried over from the Java version.
    /// </summary>
    [ElementClass]
    public class UserAccessPermissionsWithOverridesModel
    {
        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        static ElementBuilder<UserAccessPermissionsWithOverridesModel> _userAccessPermissionsWithOverridesModelBuilder =
            ElementBuilderFactory.GetElementBuilder<UserAccessPermissionsWithOverridesModel>();

        /// <summary>
        /// Original--UNIMPLEMENTED server check enabled
        /// </summary>
        [ElementField]
        [System.Obsolete("AdvancedDocumentSplitter is currently not implemented in the Web Client")]
        public bool AdvancedDocumentSplitter { get; set; }

        /// <summary>
        /// Enables Packet creation and split by packet
        /// </summary>
        [ElementField]
        public bool DocumentPackets { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool CopyToClipboard { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool CreateDocument { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool CreateHyperlink { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool DocumentInformation { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool ModifyDocument { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool Print { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool ViewFolder { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool ViewRevisions { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool SignWithSignaturePad { get; set; }

        /// <summary>
        /// Serializes UserAccessPermissionsWithOverridesModel into an Element.
        /// </summary>
        /// <param name="model">The UserAccessPermissionsWithOverridesModel to serialize.</param>
        /// <returns>The serialized UserAccessPermissionsWithOverridesModel.</returns>
        public static Element Serialize(UserAccessPermissionsWithOverridesModel model)
        {
            // The obsolete AdvancedDocumentSplitter still carries ElementField, so it is still
            // written with the other flags.
            return _userAccessPermissionsWithOverridesModelBuilder.CreateElement(model);
        }

        /// <summary>
        /// Deserializes an Element into a UserAccessPermissionsWithOverridesModel.
        /// </summary>
        /// <param name="element">The serialized Element to deserialize.</param>
        /// <returns>The deserialized UserAccessPermissionsWithOverridesModel.</returns>
        public static UserAccessPermissionsWithOverridesModel Deserialize(IElement element)
        {
            // Throws InvalidCastException if the element is not a concrete Element; absent flags
            // stay false.
            Element serializedElement = (Element)element;
            return _userAccessPermissionsWithOverridesModelBuilder.CreateFromElement(serializedElement);
        }
    }
}
