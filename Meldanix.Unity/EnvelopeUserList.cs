using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity
{
    /// <summary>
    /// A list of EnvelopeUsers, which represents users that share the current envelope.
    /// </summary>
    public sealed class EnvelopeUserList : List<EnvelopeUser>
    {
        internal EnvelopeUserList() {}

        /// <summary>
        /// Gets the <see cref="EnvelopePermissions" /> for the specified shared user.
        /// </summary>
        /// <param name="user">The shared user.</param>
        /// <returns>
        /// The <see cref="EnvelopeUser" /> object that represents the <paramref name="user" />; null if not found.
        /// </returns>
        public EnvelopeUser GetEnvelopeUser(User user)
        {
            if (user == null)
            {
                throw ArgumentExceptions.ObjectNull("user");
            }

            // Returns the first entry with a matching ID, or null.
            return this.FirstOrDefault(envelopeUser => envelopeUser.UserId == user.ID);
        }
    }
}
