using System;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    ///     Adds _Content Types_ to the bound _Content Connector_ as defined by
    ///     the _Search Connector Framework_.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class,
                           Inherited = false, AllowMultiple = true)]
    internal sealed class ContentTypeAttribute : System.Attribute
    {
        /// <summary>
        /// The GUID is stored as a string exactly as passed and is never parsed here.
        /// </summary>
        private readonly string _guid;
        private readonly string _name;

        /// <summary>
        ///     Initializes the attribute with the information for the _Content Type_.
        /// </summary>
        /// <param name="name">Name of the _Content Type_.</param>
        /// <param name="guid">GUID of the _Content Type_.</param>
        public ContentTypeAttribute(string name, string guid)
        {
            // The arguments come in name-then-GUID order, so two string literals placed in the
            // wrong order still compile.
            _name = name;
            _guid = guid;
        }

        /// <summary>
        ///     Gets the name of the _Content Type_.
        /// </summary>
        /// <returns>
        ///     Name of the _Content Type_.
        /// </returns>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        ///     Gets the GUID of the _Content Type_.
        /// </summary>
        /// <returns>
        ///     GUID of the _Content Type_.
        /// </returns>
        public string Guid
        {
            // AllowMultiple is true, so one class may declare several content types, each with its
            // own name and GUID.
            get { return _guid; }
        }
    }
}
