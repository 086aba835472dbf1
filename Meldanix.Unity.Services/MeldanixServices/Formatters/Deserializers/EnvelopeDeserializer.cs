using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes Envelope objects.
    /// </summary>
    internal class EnvelopeDeserializer : FullDeserializer<Envelope, EnvelopeList>
    {
        #region Constants
        /// <summary>
        /// Default Permissions
        /// </summary>
        private const EnvelopePermissions DefaultPermissions = EnvelopePermissions.NoShare;
        #endregion

        #region Constructor
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        internal EnvelopeDeserializer(Application application) : base(application)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Creates a new, empty list of Envelope objects.
        /// </summary>
        /// <returns>New, empty EnvelopeList object.</returns>
        public override EnvelopeList CreateItemList()
        {
            return new EnvelopeList();
        }

        /// <summary>
        /// De-serializes the serialized form of an Envelope object into
        /// an Envelope object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized Envelope object.</param>
        /// <returns>New Envelope object.</returns>
        public override Envelope Deserialize(Element element)
        {
            // When Permissions is absent, it falls back to NoShare, the same value as
            // DefaultPermissions, although the literal is written out here rather than taken from
            // that constant.
            return new Envelope(Application)
            {
                CreatedByUserID = element.GetID("CreatedBy"),
                ID = element.GetID("ID"),
                Name = element.GetName("Name"),
                Permissions = element.GetFlags("Permissions", EnvelopePermissions.NoShare)
            };
        }

        #endregion
    }
}
