/*
 * Declares a single lookup that turns a key and optional values into a string.
 */
using System;

namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions {
    public interface ICoreAbsStrings {
        /// <summary>
        /// With no values given, params passes an empty array, not null.
        /// </summary>
        string GetString(string key, params object[] formatValues);
    }
}
