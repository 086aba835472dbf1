/*
 * Creates a User from an Element. It fills in the names, email address and ID, a deleted flag, the
 * license flags when the element carries any of them, and a nested Institution when one is
 * present. The institution is read by a deserializer that is created once in the constructor and
 * reused for every user this instance handles.
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.User.
    /// </summary>
    internal class UserDeserializer : FullDeserializer<User, UserList>
    {
        /// <summary>
        /// Provides the deserializer for the user&#x27;s institution.
        /// </summary>
        internal IElementDeserializer<Institution> InstitutionDeserializer { get; }

        /// <summary>
        /// Constructs a new deserializer instance.
        /// </summary>
        /// <param name="application">
        /// Application to user with newly created User instances.
        /// </param>
        internal UserDeserializer(Application application)
            : base(application)
        {
            // Created once here so that deserializing many users reuses a single institution
            // deserializer.
            InstitutionDeserializer = new InstitutionDeserializer(application);
        }

        /// <inheritdoc />
        public override UserList CreateItemList()
        {
            return new UserList();
        }

        /// <inheritdoc />
        public override User Deserialize(Element element)
        {
            var user = new User(Application);
            user.DisplayName = element.GetName("DisplayName", "");
            user.EmailAddress = element.GetString("EmailAddress", null);
            user.ID = element.GetID("ID", 0);
            user.Name = element.GetName("Name", "");
            user.RealName = element.GetName("RealName", "");
            // The element's Disabled flag is stored as the user's deleted state.
            user._isDeleted = element.GetBool("Disabled", false);
            // The license flags are written only if at least one license key is present. In that
            // case all three are set, any absent one as false, and LicensesRetrieved marks them as
            // known. With no license key present, none of these members is touched.
            if (element.ContainsProperty("NamedClient") || element.ContainsProperty("NamedWorkflow") ||
                element.ContainsProperty("NamedWorkView"))
            {
                user.NamedClientLicense = element.GetBool("NamedClient", false);
                user.NamedWorkflowLicense = element.GetBool("NamedWorkflow", false);
                user.NamedWorkViewLicense = element.GetBool("NamedWorkView", false);
                user.LicensesRetrieved = true;
            }
            // The Institution entry must hold an Element, because the explicit cast below throws
            // if it holds another type.
            if (element.Properties["Institution"] != null)
            {
                Element institutionElement =
                    (Element) element.Properties["Institution"];
                user.Institution = InstitutionDeserializer.Deserialize(institutionElement);
            }
            return user;
        }
    }
}
