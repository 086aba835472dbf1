using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.UserGroup.
    /// </summary>
    internal class UserGroupDeserializer : FullDeserializer<UserGroup, UserGroupList>
    {
        /// <summary>
        /// Constructs a new deserializer instance.
        /// </summary>
        /// <param name="application">
        /// Application to user with newly created UserGroup instances.
        /// </param>
        internal UserGroupDeserializer(Application application)
            : base(application)
        {
        }

        /// <inheritdoc />
        public override UserGroupList CreateItemList()
        {
            // Unlike the other lists, this one is handed the application.
            return new UserGroupList(Application);
        }

        /// <inheritdoc />
        public override UserGroup Deserialize(Element element)
        {
            // Missing fields default to ID 0 and an empty name.
            return new UserGroup(Application)
            {
                ID = element.GetID("ID", 0),
                Name = element.GetName("Name", "")
            };
        }
    }
}
