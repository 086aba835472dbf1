using System;
using System.Collections.Generic;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// Reads the parameters a tile keeps in its single parameter string (tileparams), for tiles
    /// that have no parameter rows.
    /// </summary>
    public static class TileUtility
    {
        /// <summary>
        /// Parses "name=value" pairs separated by '&amp;' (names and values URL-encoded, as in a
        /// query string). A pair with no '=' gives an empty value; empty names are skipped and a
        /// repeated name keeps its last value.
        /// </summary>
        public static IDictionary<string, string> ParseCustomTileParameters(string parameterString)
        {
            var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(parameterString))
            {
                return parameters;
            }

            foreach (string pair in parameterString.TrimStart('?').Split('&'))
            {
                int separator = pair.IndexOf('=');
                string name = Uri.UnescapeDataString((separator < 0 ? pair : pair.Substring(0, separator)).Replace('+', ' ')).Trim();
                if (name.Length == 0)
                {
                    continue;
                }
                string value = separator < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(separator + 1).Replace('+', ' '));
                parameters[name] = value;
            }
            return parameters;
        }
    }
}
