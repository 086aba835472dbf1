using Meldanix.Common.Core.Enumerations;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Types.Serialization;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    /// <summary>
    /// Model for envelope properties
    /// </summary>
    [ElementClass]
    public class EnvelopeModel
    {
        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        static ElementBuilder<EnvelopeModel> _envelopeModelBuilder =
            ElementBuilderFactory.GetElementBuilder<EnvelopeModel>();

        [ElementField]
        public long EnvelopeId { get; set; }

        [ElementField]
        public bool IsEnvelopeOwner { get; set; }

        public EnvelopePermissionFlags EnvelopePermissions
        {
            // Plain cast; bits with no named flag are kept rather than rejected.
            get { return (EnvelopePermissionFlags)PermissionLevel; }
        }

        /// <summary>
        /// Only this raw number is serialized; EnvelopePermissions is derived from it on each read.
        /// </summary>
        [ElementField]
        public long PermissionLevel { get; set; }

        /// <summary>
        /// Serializes a EnvelopeModel into an Element.
        /// </summary>
        /// <param name="d">The EnvelopeModel to serialize.</param>
        /// <returns>The serialized EnvelopeModel.</returns>
        public static Element Serialize(EnvelopeModel d)
        {
            return _envelopeModelBuilder.CreateElement(d);
        }

        /// <summary>
        /// Deserializes an Element into a EnvelopeModel.
        /// </summary>
        /// <param name="element">The serialized Element to deserialize.</param>
        /// <returns>The deserialized EnvelopeModel.</returns>
        public static EnvelopeModel Deserialize(IElement element)
        {
            // Throws InvalidCastException if the element is not a concrete Element.
            Element serializedElement = (Element)element;
            return _envelopeModelBuilder.CreateFromElement(serializedElement);
        }
    }
}
