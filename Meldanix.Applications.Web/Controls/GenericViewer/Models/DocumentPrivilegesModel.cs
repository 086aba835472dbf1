using Meldanix.Common.Core.Enumerations;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    [ElementClass]
    public class DocumentPrivilegesModel
    {
        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        static ElementBuilder<DocumentPrivilegesModel> _documentPrivilegesModelBuilder =
            ElementBuilderFactory.GetElementBuilder<DocumentPrivilegesModel>();

        /// <summary>
        /// Document Privilege
        /// </summary>
        public DocumentPrivilege _Privileges
        {
            // Plain cast of the stored number; combinations and unknown values pass through
            // unchanged.
            get { return (DocumentPrivilege)Privileges; }
        }

        /// <summary>
        /// Can save redaction
        /// </summary>
        [ElementField]
        public bool CanSaveRedaction { get; set; }

        /// <summary>
        /// Document Privilege
        /// </summary>
        [ElementField]
        public long Privileges { get;  set;}

        /// <summary>
        /// Serializes a DocumentPrivilegesModel into an Element.  This includes all of the document privileges
        /// to send to the client.
        /// </summary>
        /// <param name="d">The DocumentPrivilegesModel to serialize.</param>
        /// <returns>The serialized DocumentPrivilegesModel.</returns>
        public static Element Serialize(DocumentPrivilegesModel d)
        {
            // _Privileges has no ElementField, so only the raw Privileges number is sent.
            return _documentPrivilegesModelBuilder.CreateElement(d);
        }

        /// <summary>
        /// Deserializes an Element into a DocumentPrivilegesModel.
        /// </summary>
        /// <param name="element">The serialized Element to deserialize.</param>
        /// <returns>The deserialized DocumentPrivilegesModel.</returns>
        public static DocumentPrivilegesModel Deserialize(IElement element)
        {
            // Throws InvalidCastException if the element is not a concrete Element.
            Element serializedElement = (Element)element;
            return _documentPrivilegesModelBuilder.CreateFromElement(serializedElement);
        }
    }
}
