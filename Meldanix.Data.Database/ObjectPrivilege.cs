namespace Meldanix.Data.Database
{
    /// <summary>
    /// Represents an object privilege which can be assigned to a database user or role.
    /// </summary>
    /// <remarks>This type cannot be instantiated directly, but instead the <see cref="ObjectPrivilegeFactory"/>
    /// should be used to create instances of this type w/ the correct inernal privilege settings.
    /// Using the factory also removes the need to specify the magic-words/keywords/etc as part
    /// of the query context as the factory object already has them predefined.</remarks>
    /// <seealso cref="ObjectPrivilegeFactory"/>
    public sealed class ObjectPrivilege
    {
        /// <summary>
        /// This wraps a Privilege so that SqlText validation is shared. The internal constructor
        /// means only code in this assembly can create one.
        /// </summary>
        private readonly Privilege _privilege;

        /// <summary>
        /// Gets the SQL text for the privilege
        /// </summary>
        public string SqlText
        {
            get
            {
                return _privilege.SqlText;
            }
        }

        internal ObjectPrivilege(string privilege)
        {
            // Privilege rejects null or empty text, so an ObjectPrivilege always has non-empty
            // SqlText.
            _privilege = new Privilege(privilege);
        }
    }
}
