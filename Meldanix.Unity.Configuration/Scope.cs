using System;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Represents a named scope record.
    /// </summary>
    public class Scope
    {
        /// <summary>
        /// Gets or sets the id of the Scope record.
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// Gets or sets the Scope name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">The id of the Scope record</param>
        /// <param name="name">The name of the Scope.</param>
        public Scope(long id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// String representation of this object.
        /// </summary>
        public override string ToString()
        {
            // Never returns null, so the value can be bound or concatenated directly.
            return (Name == null ? String.Empty : Name);
        }

    }
}
