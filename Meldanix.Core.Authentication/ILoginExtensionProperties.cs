using System.Collections.Generic;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// An interface which represents options for various login extensions.
    /// </summary>
    public interface ILoginExtensionProperties
    {
        /// <summary>
        /// Should the login extension allow for the same username to that is associated with the (username, institution)
        /// tuple to be associated with any institution. For example, with this set to true, (aUsername, School0) and
        /// (aUsername, School1) authenticate to the same user.
        /// </summary>
        bool AllowSameUsernameAcrossInstitutions
        {
            // Read-only here. When true, a username authenticates to the same user whatever
            // institution is supplied.
            get;
        }

        /// <summary>
        /// Adds OEM properties to a user's Session.
        /// </summary>
        /// <param name="session">The session in which an OEM property will be set.</param>
        /// <param name="oemProperties">The OEM properties in the Session.</param>
        void SetOEMProperties ( Session session, Dictionary<string, string> oemProperties );
    }
}
