using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    /// <summary>
    /// Model for user access permissions
    /// </summary>
    [ElementClass]
    public class UserAccessPermissionsModel
    {
        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        static ElementBuilder<UserAccessPermissionsModel> _userAccessPermissionsModelBuilder =
            ElementBuilderFactory.GetElementBuilder<UserAccessPermissionsModel>();

        /// <summary>
        /// Is user over-ridden to an "add-to-reading-group-enabled" state
        /// </summary>
        [ElementField]
        public bool AddToReadingGroupPrivilege { get; set; }

        /// <summary>
        /// Is user over-ridden to an "add-to-workspace-enabled" state
        /// </summary>
        [ElementField]
        public bool AddToWorkspacePrivilege { get; set; }

        /// <summary>
        /// Is user over-ridden to an "has-print-queue-access" state
        /// </summary>
        [ElementField]
        public bool HasPrintQueueAccess { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool WorkView { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool Workflow { get; set; }

        /// <summary>
        /// WorkflowRestricted
        /// </summary>
        [ElementField]
        public bool WorkflowRestricted { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool Envelopes { get; set; }

        /// <summary>
        /// Original--is user over-ridden to a "create-hyperlink-enabled" state
        /// </summary>
        [ElementField]
        public bool CreateHyperlink { get; set; }

        /// <summary>
        /// Original--is user over-ridden to a "document-history-enabled" state
        /// </summary>
        [ElementField]
        public bool DocumentHistory { get; set; }

        /// <summary>
        /// Original--is user over-ridden to a "document-information-enabled" state
        /// </summary>
        [ElementField]
        public bool DocumentInformation { get; set; }

        /// <summary>
        /// Original--Is user over-ridden to a "invert-document-by-default" state
        /// </summary>
        [ElementField]
        public bool InvertDocumentByDefault { get; set; }

        /// <summary>
        /// Original--Generic server check enabled
        /// </summary>
        [ElementField]
        public bool ExternalMail { get; set; }

        /// <summary>
        /// Serializes UserAccessPermissionsModel into an Element.
        /// </summary>
        /// <param name="model">The UserAccessPermissionsModel to serialize.</param>
        /// <returns>The serialized UserAccessPermissionsModel.</returns>
        public static Element Serialize(UserAccessPermissionsModel model)
        {
            // Only ElementField properties are written; a new permission without the attribute
            // never reaches the client.
            return _userAccessPermissionsModelBuilder.CreateElement(model);
        }

        /// <summary>
        /// Deserializes an Element into a UserAccessPermissionsModel.
        /// </summary>
        /// <param name="element">The serialized Element to deserialize.</param>
        /// <returns>The deserialized UserAccessPermissionsModel.</returns>
        public static UserAccessPermissionsModel Deserialize(IElement element)
        {
            // Throws InvalidCastException if the element is not a concrete Element; absent fields
            // stay false.
            Element serializedElement = (Element)element;
            return _userAccessPermissionsModelBuilder.CreateFromElement(serializedElement);
        }
    }
}
