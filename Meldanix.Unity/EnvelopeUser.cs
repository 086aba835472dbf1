namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a user who shares an envelope.
    /// </summary>
    public sealed class EnvelopeUser : UnityObject
    {
        /// <summary>
        /// Gets or sets the permissions of this shared user.
        /// </summary>
        public EnvelopePermissions Permissions { get; set; }

        /// <summary>
        /// Gets or sets the user ID of this shared user.
        /// </summary>
        public long UserId { get; set; }

        internal EnvelopeUser(Application app) : base(app) {}

        internal EnvelopeUser(Application app, long usernum, long permissions) : this(app)
        {
            UserId = usernum;
            // The raw numeric value is cast without range checking. Unknown bits pass through as
            // they are.
            Permissions = (EnvelopePermissions) permissions;
        }
    }
}
