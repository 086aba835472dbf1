/*
 * Builds a map of localized strings keyed by resource name, filled through chained Add calls.
 */
using System.Collections.Generic;

#nullable enable

namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer
{
    #pragma warning disable SA1649 // File name must match first type name
    internal class ResourceStringDictionary
    #pragma warning restore SA1649 // File name must match first type name
    {
        public Dictionary<string, string> Strings => _strings;

        private Dictionary<string, string> _strings = new Dictionary<string, string>();

        /// <summary>
        /// Localizes the name with the given escape type, HTML by default, and the format values,
        /// then stores it; returning this allows Add("a").Add("b"), and a repeated name throws
        /// ArgumentException from Dictionary.Add.
        /// </summary>
        public ResourceStringDictionary Add(string resourceName, Meldanix.Applications.Web.EscapeType escapeType = Meldanix.Applications.Web.EscapeType.HTML, params object[] formatValues)
        {
            _strings.Add(resourceName, Applications.Web.MeldanixWebUtility.LocalizeStrings.Instance.Localize(resourceName, escapeType, formatValues));
            return this;
        }
    }
}
