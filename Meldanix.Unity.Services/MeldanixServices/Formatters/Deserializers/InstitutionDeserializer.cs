using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes Institution objects.
    /// </summary>
    internal class InstitutionDeserializer : ItemDeserializer<Institution>
    {
        #region Constructor
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        internal InstitutionDeserializer(Application application) : base(application)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Deserializes the serialized form of an Institution object into
        /// an Institution object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized Institution object.</param>
        /// <returns>New Institution object.</returns>
        public override Institution Deserialize(Element element)
        {
            // Only the ID and the name are read.
            return new Institution(Application) 
            { 
                ID = element.GetID("ID"),
                Name = element.GetName("Name")
            };
        }
        #endregion
    }
}
