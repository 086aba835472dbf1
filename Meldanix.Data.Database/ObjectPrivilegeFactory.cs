namespace Meldanix.Data.Database
{
    /// <summary>
    /// Represents the object privileges that can be assigned to a database role or user.
    /// </summary>
    public sealed class ObjectPrivilegeFactory
    {
        /// <summary>
        /// The internal constructor keeps instances from being created outside this assembly.
        /// </summary>
        internal ObjectPrivilegeFactory() { }

        /// <summary>
        /// Gets an object privilege for SELECT access to objects
        /// </summary>
        public ObjectPrivilege Select
        {
            // Each getter returns a new instance, so two reads are not reference-equal. Duplicate
            // checks compare SqlText instead.
            get { return new ObjectPrivilege("SELECT"); }
        }

        /// <summary>
        /// Gets an object privilege for UPDATE access to objects
        /// </summary>
        public ObjectPrivilege Update
        {
            get { return new ObjectPrivilege("UPDATE"); }
        }

        /// <summary>
        /// Gets an object privilege for DELETE access to objects
        /// </summary>
        public ObjectPrivilege Delete
        {
            get { return new ObjectPrivilege("DELETE"); }
        }

        /// <summary>
        /// Gets an object privilege for INSERT access to objects
        /// </summary>
        public ObjectPrivilege Insert
        {
            get { return new ObjectPrivilege("INSERT"); }
        }
    }
}
