namespace Meldanix.Data.Database
{
    /// <summary>
    /// Represents a privilege which can be assigned to a role or user
    /// </summary>
    public class Privilege
    {
        public string SqlText { get; }

        /// <summary>
        /// The constructor is protected internal, so only derived types or this assembly can create
        /// privileges.
        /// </summary>
        protected internal Privilege(string privilege)
        {
            Guard.StringIsNotNullOrEmpty(privilege, nameof(privilege));

            this.SqlText = privilege;
        }
    }
}
