using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserialization implementation for DocumentProperties objects.
    /// </summary>
    internal class DocumentPropertiesDeserializer : IElementDeserializer<DocumentProperties>
    {
        /// <summary>
        /// Application associated with these properties.
        /// </summary>
        #region Properties

        public Application Application { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application"></param>
        public DocumentPropertiesDeserializer(Application application)
        {
            this.Application = application;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Deserializes the serialized form of a DocumentProperties object into
        /// a DocumentProperties object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized DocumentProperties object.</param>
        /// <returns>New DocumentProperties object.</returns>
        public DocumentProperties Deserialize(Element element)
        {
            // A new DocumentProperties is returned even when the element carries nothing, so
            // callers never receive null from this method.
            var Result = new DocumentProperties(Application);

            // "RP" holds the rendering properties; it is optional, and when it is absent
            // RenderingInfo is left as the DocumentProperties constructor set it.
            var rendProps = (Element)element.GetProperty("RP");
            if (rendProps != null)
            {
                // A fresh rendering deserializer is built on each call, bound to the same
                // Application as the result.
                var rpDeserializer = new RenderingPropertiesDeserializer(Application);
                Result.RenderingInfo = rpDeserializer.Deserialize(rendProps);
            }

            return Result;
        }

        #endregion
    }
}
