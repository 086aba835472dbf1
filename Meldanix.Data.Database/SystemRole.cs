using System;
using System.Collections.Generic;
using System.Linq;
namespace Meldanix.Data.Database
{
    /// <summary>
    /// Abstract class representing a system role in the database
    /// </summary>
    public abstract class SystemRole : IEquatable<SystemRole>, ICloneable
    {
        /// <summary>
        /// The leading space lets this be appended straight after a grant statement.
        /// </summary>
        internal const string _adminOption = " WITH ADMIN OPTION";

        /// <summary>
        /// Gets the name of the system role
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Indicates whether we should grant this role with the admin option
        /// </summary>
        internal bool GrantWithAdminOption { get; set; }

        /// <summary>
        /// Constructs a new <see cref='SystemRole'/> Object
        /// </summary>
        /// <param name="name">Name of the system role</param>
        protected SystemRole(string name)
        {
            // The name is not validated here, unlike the other database objects. Derived types
            // decide what it holds.
            this.Name = name;
        }

        /// <summary>
        /// Compares this instance for equality to another <see cref='SystemRole'/>
        /// <see cref="IEquatable&lt;SystemRole&gt;.Equals(SystemRole)"/>
        /// </summary>
        public abstract bool Equals(SystemRole other);

        /// <summary>
        /// Creates a new <see cref='SystemRole'/> object that is a copy of the current instance
        /// <see cref="ICloneable.Clone"/>
        /// </summary>
        /// <returns>A new <see cref='SystemRole'/> that is a copy of current instance.</returns>
        public abstract object Clone();

        /// <summary>
        /// <see cref="Object.Equals(object)"/>
        /// </summary>
        public abstract override bool Equals(object obj);

        /// <summary>
        /// <see cref="Object.GetHashCode"/>
        /// </summary>
        public abstract override int GetHashCode();
    }
}
