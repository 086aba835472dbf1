using System;
using System.Web;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Adds extension methods to Guid, such as converting to a string usable as a url component
    /// </summary>
    public static class GuidExtension
    {
        public static string ToUriComponent(this Guid guid)
        {
            return guid.ToString().Replace("-", "_");
        }
    }
}
