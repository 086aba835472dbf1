using System.Linq.Expressions;

namespace Meldanix.Unity
{
    /// <summary>
    /// Container for the identity settings of the Identity Process 
    /// </summary>
    public class IdentitySettings
    {
        /// <summary>
        /// Readonly and set once in the internal constructor, so the name cannot change after
        /// creation.
        /// </summary>
        private readonly string _name;
        /// <summary>
        /// Gets the name of the identity settings
        /// </summary>
        public string Name { get { return _name; } }

        /// <summary>
        /// Specific SDK constructor
        /// </summary>
        /// <param name="name">Name of the identity</param>
        internal IdentitySettings(string name) : base()
        {
            // Stored as given; null is not checked.
            _name = name;
        }
    }
}
