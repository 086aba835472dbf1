using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.RenderingProperties.
    /// </summary>
    internal class RenderingPropertiesDeserializer : IElementDeserializer<RenderingProperties>
    {
        /// <summary>
        /// The application to use with the
        /// newly-created RenderingProperties instances.
        /// </summary>
        public Application Application { get; }

        /// <summary>
        /// Constructs a new deserializer instance
        /// for converting instances of Meldanix.Types.Element to
        /// Meldanix.Unity.RenderingProperties.
        /// </summary>
        /// <param name="application">
        /// The application to use with the
        /// newly-created RenderingProperties instances.
        /// </param>
        internal RenderingPropertiesDeserializer(Application application)
        {
            Application = application;
        }

        /// <inheritdoc />
        public RenderingProperties Deserialize(Element element)
        {
            // "ANF" is read as a bool; when it is missing, native format is not allowed.
            return new RenderingProperties(Application)
            {
                NativeFormatAllowed = element.GetBool("ANF", false)
            };
        }
    }
}
