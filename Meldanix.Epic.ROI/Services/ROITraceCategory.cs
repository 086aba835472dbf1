/*
 * Builds the trace category names used by the ROI services. Each name joins the fixed prefix and a
 * suffix with " - ", so "NoteData" becomes "Epic ROI - NoteData". Invariant culture keeps the text
 * the same on every machine.
 */
using System.Globalization;

namespace Meldanix.Epic.ROI.Services
{
    internal static class ROITraceCategory
    {
        private const string EpicROI = "Epic ROI";
        private const string CategoryFormat = "{0} - {1}";

        /// <summary>
        /// Reads only constants, so the static fields below can call it during type initialization
        /// in any order.
        /// </summary>
        private static string formatCategory(string category)
        {
            return string.Format(CultureInfo.InvariantCulture, CategoryFormat, EpicROI, category);
        }

        internal static readonly string AppSettings = formatCategory("App Settings");
        internal static readonly string HandlerFactory = formatCategory("Handler Factory");
        internal static readonly string Handler = formatCategory("Handler");
        internal static readonly string Request = formatCategory("Request");
        internal static readonly string DocumentDataProvider = formatCategory("DocumentDataProvider");
        internal static readonly string DocumentData = formatCategory("DocumentData");
        internal static readonly string DocumentFilter = formatCategory("DocumentFilter");
        internal static readonly string NoteData = formatCategory("NoteData");
    }
}
