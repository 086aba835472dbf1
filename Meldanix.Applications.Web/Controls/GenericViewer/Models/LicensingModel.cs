using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    /// <summary>
    /// Model for licensing properties
    /// </summary>
    [ElementClass]
    public class LicensingModel
    {
        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        static ElementBuilder<LicensingModel> _collaborationModelBuilder =
            ElementBuilderFactory.GetElementBuilder<LicensingModel>();

        /// <summary>
        /// Signature Pad Available
        /// </summary>
        [ElementField]
        public bool SignaturePadInterface { get; set; }
        /// <summary>
        /// EDM Setup
        /// </summary>
        [ElementField]
        public bool EDM { get; set; }
        /// <summary>
        /// Record Management enabled
        /// </summary>
        [ElementField]
        public bool RecordManagement { get; set; }

        /// <summary>
        /// Collaboration Threads Enabled
        /// </summary>
        [ElementField]
        public bool Collaboration { get; set; }

        /// <summary>
        /// Certificate Based User Signatures Enabled
        /// </summary>
        [ElementField]
        public bool CertificateBasedUserSignatures { get; set; }

        /// <summary>
        /// Workflow Enabled
        /// </summary>
        [ElementField]
        public bool Workflow { get; set; }

        /// <summary>
        /// WorkView Enabled
        /// </summary>
        [ElementField]
        public bool WorkView { get; set; }

        /// <summary>
        /// Esri Enabled
        /// </summary>
        [ElementField]
        public bool IntegrationForEsri { get; set; }

        /// <summary>
        /// CAD Forge Viewer Enabled
        /// </summary>
        [ElementField]
        public bool CADForgeViewer { get; set; }

        /// <summary>
        /// IRD Printing Enabled
        /// </summary>
        [ElementField]
        public bool IRDPrinting { get; set; }

        /// <summary>
        /// DataMining Enabled
        /// </summary>
        [ElementField]
        public bool DataMining { get; set; }

        /// <summary>
        /// Enables Packet creation and split by packet
        /// </summary>
        [ElementField]
        public bool DocumentPackets { get; set; }

        /// <summary>
        /// Serializes a LicensingModel into an Element
        /// </summary>
        /// <param name="d">The LicensingModel to serialize.</param>
        /// <returns>The serialized LicensingModel.</returns>
        public static Element Serialize(LicensingModel d)
        {
            // Every flag above carries ElementField, so each one is sent to the client; a new flag
            // without the attribute would be silently dropped.
            var element = _collaborationModelBuilder.CreateElement(d);

            return element;
        }

        /// <summary>
        /// Deserializes an Element into a LicensingModel.
        /// </summary>
        /// <param name="element">The serialized Element to deserialize.</param>
        /// <returns>The deserialized LicensingModel.</returns>
        public static LicensingModel Deserialize(IElement element)
        {
            // Throws InvalidCastException if the element is not a concrete Element; fields missing
            // from the element keep their defaults.
            Element serializedElement = (Element)element;
            return _collaborationModelBuilder.CreateFromElement(serializedElement);
        }
    }
}
