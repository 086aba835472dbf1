using System.Web.Services.Description;

namespace Meldanix.Integrations.Messaging
{
    /// <summary>
    /// Base for the WSDL summary wrappers, giving them a typed lookup of format extensions.
    /// </summary>
    public abstract class WsdlSummaryBase
    {
        /// <summary>
        /// Finds the given format extension, if it exists.
        /// </summary>
        /// <typeparam name="T">The type of the extension to search for.</typeparam>
        /// <param name="collection">The extensions to search.</param>
        /// <returns>The extension found, or null.</returns>
        protected static T FindExtension<T>(ServiceDescriptionFormatExtensionCollection collection)
            where T : ServiceDescriptionFormatExtension
        {
            // Find matches by type, including derived types, and returns null when nothing
            // matches.
            return collection.Find(typeof(T)) as T;
        }
    }
}
