namespace Meldanix.Data.Database
{
    /// <summary>
    /// Represents a scehma in the database
    /// </summary>
    public class Schema
    {
        /// <summary>
        /// Gets the name of the schema
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the owner of the schema
        /// </summary>
        public DatabaseUser Owner { get; }

        /// <summary>
        /// Constructs a <see cref='Schema'/> Object
        /// </summary>
        /// <param name="name">Name of the schema</param>
        /// <param name="owner">Owner of the schema</param> 
        /// <exception cref="System.ArgumentNullException"><paramref name="name"/> is null or empty or <paramref name="owner"/> is null.</exception>
        /// <exception cref="System.ArgumentException">parameter <paramref name="name"/> is not alphanumeric</exception>
        public Schema(string name, DatabaseUser owner)
        {
            // Guards run in this order, so an empty name with a null owner reports the name first.
            Guard.StringIsNotNullOrEmpty(name, nameof(name));
            Guard.VerifyArgumentNotNull(owner, nameof(owner));
            Guard.StringIsAlphanumeric(name, nameof(name));

            this.Name = name;
            // The owner is stored by reference, not copied.
            this.Owner = owner;
        }
    }
}
