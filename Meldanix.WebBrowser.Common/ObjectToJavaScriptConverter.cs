using System.Runtime.CompilerServices;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Names .NET objects for binding in JavaScript.
    /// </summary>
    internal static class ObjectToJavaScriptConverter
    {
        /// <summary>
        /// The type name with the object's identity, so that two objects of one type bind under
        /// different names.
        /// </summary>
        public static string FormatObjectNameForJavaScript(object objectToBind)
        {
            return objectToBind.GetType().Name + "_" + RuntimeHelpers.GetHashCode(objectToBind);
        }
    }
}
