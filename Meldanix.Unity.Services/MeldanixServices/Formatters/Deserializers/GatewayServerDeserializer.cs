using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes GatewayServer objects.
    /// </summary>
    internal class GatewayServerDeserializer : FullDeserializer<GatewayServer, GatewayServerList>
    {
        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        public GatewayServerDeserializer(Application application) : base(application)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new, empty list of GatewayServer objects.
        /// </summary>
        /// <returns>New, empty GatewayServerList object.</returns>
        public override GatewayServerList CreateItemList()
        {
            return new GatewayServerList();
        }

        /// <summary>
        /// Deserializes the serialized form of an GatewayServer object into
        /// an GatewayServer object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized GatewayServer object.</param>
        /// <returns>New GatewayServer object.</returns>
        public override GatewayServer Deserialize(Element element)
        {
            // Only the ID and the name are read.
            return new GatewayServer(Application) 
            { 
                ID = element.GetID("ID"), 
                Name = element.GetName("Name")
            };
        }
        #endregion
    }
}
