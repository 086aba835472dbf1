using System;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    ///     Specifies attributes of the _Content Source_ as defined by
    ///     the _Search Connector Framework_.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class,
                           Inherited = false, AllowMultiple = false)]
    public sealed class ContentProviderAttribute : System.Attribute
    {
        /// <summary>
        /// Set only by the constructor; a null or empty name is kept as given.
        /// </summary>
        private readonly string _name;
        
        /// <summary>
        ///     Initializes the attribute with a specified _Content Source_.
        /// </summary>
        /// <param name="name">Name of the content source to create.</param>
        public ContentProviderAttribute(string name)
        {
            _name = name;
        }

        /// <summary>
        ///     Gets the name of the content source.
        /// </summary>
        /// <returns>
        ///     Name of the content source to create.
        /// </returns>
        public string Name
        {
            // Because AllowMultiple is false, a class can carry at most one content source name.
            get { return _name; }
        }
    }
}
