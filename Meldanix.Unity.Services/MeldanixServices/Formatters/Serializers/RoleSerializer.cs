/*
 * Writes a Role as a Role element holding only its ID and name; lists of roles use the Roles
 * collection name.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
    internal class RoleSerializer : FullSerializer<Role>
    {
        protected override string ElementListName => "Roles";

        public override Meldanix.Types.Element Serialize(Role item)
        {
            var element = new Meldanix.Types.Element("Role");
            element.SetProperty("ID", item.ID);
            element.SetProperty("Name", item.Name);
            return element;
        }
    }
}
