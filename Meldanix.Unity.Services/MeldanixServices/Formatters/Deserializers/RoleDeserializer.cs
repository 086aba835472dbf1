using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.Role.
    /// </summary>
    internal class RoleDeserializer : FullDeserializer<Role, RoleList>
    {
        /// <summary>
        /// Constructs a new deserializer instance.
        /// </summary>
        /// <param name="application">
        /// Application to user with newly created Role instances.
        /// </param>
        public RoleDeserializer(Application application)
            : base(application)
        {
        }

        /// <inheritdoc />
        public override RoleList CreateItemList()
        {
            return new RoleList();
        }

        /// <inheritdoc />
        public override Role Deserialize(Element element)
        {
            // Missing fields default to ID 0 and an empty name.
            return new Role(Application)
            {
                ID = element.GetID("ID", 0),
                Name = element.GetName("Name", "")
            };
        }
    }
}
