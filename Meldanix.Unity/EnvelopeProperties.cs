using System.Collections.Generic;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents the properties of an envelope used for <see cref="EnvelopeManagement.CreateEnvelope"/>.
    /// </summary>
    public sealed class EnvelopeProperties
    {
        private string _envelopeName;

        /// <summary>
        /// The name of the envelope.
        /// </summary>
        internal string EnvelopeName
        {
            get { return _envelopeName; }
            // Names are cut to 100 characters. For example, a 130-character name keeps only its
            // first 100 characters. A null value would throw here, but both callers reject null
            // first.
            private set { _envelopeName = value.Length > 100 ? value.Substring(0, 100) : value; }
        }

        /// <summary>
        /// Keyed by user ID, so each user has one permissions entry.
        /// </summary>
        internal Dictionary<long, EnvelopePermissions> Shares { get; } = new Dictionary<long, EnvelopePermissions>();

        internal EnvelopeProperties() { }

        internal EnvelopeProperties(string envelopeName)
        {
            EnvelopeName = envelopeName;
        }

	    /// <summary>
	    /// Change the name of this envelope.
	    /// </summary>
	    /// <param name="name">The new name.</param>
	    public void RenameEnvelope( string name )
        {
            if (string.IsNullOrEmpty(name))
            {
                throw ArgumentExceptions.StringNullOrEmpty("name", name);
            }

            EnvelopeName = name;
        }

	    /// <summary>
	    /// Add a shared user to the list of shared ones.
	    /// </summary>
	    /// <param name="sharedUser">The user to add.</param>
	    /// <param name="permissions">The permissions this user has on this envelope.</param>
        /// <remarks>
        /// This can be called multiple times to add multiple shared users.
        /// </remarks>
	    public void SetSharedUserPermissions( User sharedUser, EnvelopePermissions permissions )
        {
            if (sharedUser == null)
            {
                throw ArgumentExceptions.ObjectNull("sharedUser");
            }

            // A second call for the same user replaces that user's permissions instead of
            // throwing.
            if (Shares.ContainsKey(sharedUser.ID))
            {
                Shares[sharedUser.ID] = permissions;
            }
            else
            {
                Shares.Add(sharedUser.ID, permissions);
            }
        }
	}
}
