/*
 * Writes a User as an unnamed element with display name, e-mail address, ID, name and real name.
 * The user's institution is nested through an InstitutionSerializer when the user has one. Named
 * license flags are added only when the user's licenses were retrieved.
 */
using Meldanix.Types;
using HylUtility = Meldanix.Public.Utility;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
    internal class UserSerializer : FullSerializer<User>
    {
        protected override string ElementListName => "Users";

        public override Element Serialize(User item)
        {
            var userElement = new Element();

            userElement.SetProperty("DisplayName", item.DisplayName);
            userElement.SetProperty("EmailAddress", item.EmailAddress);
            userElement.SetProperty("ID", item.ID);

            // A user without an institution gets no Institution property. A new
            // InstitutionSerializer is built for each user that has one.
            if (item.Institution != null)
            {
                var institutionSerializer = new InstitutionSerializer();
                userElement.SetProperty("Institution", institutionSerializer.Serialize(item.Institution));
            }

            userElement.SetProperty("Name", item.Name);

            // License data is only serialized when it was retrieved; otherwise
            // the values would be meaningless defaults.
            if (item.LicensesRetrieved)
            {
                userElement.SetProperty("NamedClient", item.NamedClientLicense);
                userElement.SetProperty("NamedWorkflow", item.NamedWorkflowLicense);
                userElement.SetProperty("NamedWorkView", item.NamedWorkViewLicense);
            }

            userElement.SetProperty("RealName", item.RealName);

            return userElement;
        }
    }
}
