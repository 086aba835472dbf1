/*
 * Builds application-relative URLs for styles and scripts from Configuration.VirtualRoot, adding
 * version query strings and preferring minified files. The static constructor computes the theme
 * style directory and the versioned main stylesheet once.
 */
using System;
using System.Text;

namespace Meldanix.Applications.Web
{
    public class WebPath
    {
        private static readonly string __StyleDir;
        private static readonly string __Style;

        static WebPath()
        {
            __StyleDir = Get("Styles", Configuration.WebTheme);

            var min = "onbasemain.min.css";

            __Style = String.Format("{0}?v={1}", Get("Styles", Configuration.WebTheme, min), Configuration.Version);
        }

        public static string StyleDir
        {
            get
            {
                return __StyleDir;
            }
        }

        public static string Style
        {
            get
            {
                return __Style;
            }
        }

        /// <summary>
        /// Joins segments onto the virtual root, adding a slash before any segment that lacks one;
        /// a null segment adds nothing. For example, Get("Styles", "Blue") on root "/app" gives
        /// "/app/Styles/Blue".
        /// </summary>
        public static string Get(params string[] paths)
        {
            var sb = new StringBuilder(Configuration.VirtualRoot);

            foreach (var path in paths)
            {
                if (path != null && !path.StartsWith("/"))
                {
                    sb.Append("/");
                }

                sb.AppendFormat("{0}", path);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Unless the path is external, already minified or contains jQuery, every ".js" becomes
        /// ".min.js". "?v=" plus the version is then appended, so "/Scripts/SessionManager.js"
        /// becomes root + "/Scripts/SessionManager.min.js?v=" + version.
        /// </summary>
        public static string GetScript(string path, bool isExternalScript = false)
        {
            if (!isExternalScript && path.IndexOf(".min.js", StringComparison.OrdinalIgnoreCase) == -1 && path.IndexOf("jQuery", StringComparison.OrdinalIgnoreCase) == -1)
            {
                path = path.Replace(".js", ".min.js");
            }

            if (!path.StartsWith(Configuration.VirtualRoot, StringComparison.OrdinalIgnoreCase))
            {
                path = WebPath.Get(path);
            }

            if (!isExternalScript)
            {
                path = String.Format("{0}?v={1}", path, Configuration.Version);
            }

            return path;
        }

        /// <summary>
        /// Unlike GetScript, it takes flags for versioning and minifying, and it skips the root
        /// prefix when the path already starts with it, ignoring case. Otherwise a leading slash is
        /// ensured before the root is prepended.
        /// </summary>
        public static string GetScriptPath(string partialPath, bool includeVersion = true, bool allowMinified = true)
        {
            if (allowMinified && partialPath.IndexOf(".min.js", StringComparison.OrdinalIgnoreCase) == -1 && partialPath.IndexOf("jQuery", StringComparison.OrdinalIgnoreCase) == -1)
            {
                partialPath = partialPath.Replace(".js", ".min.js");
            }

            var result = String.Empty;
            var vdir = Configuration.VirtualRoot;
            if (partialPath.StartsWith(vdir, true, System.Globalization.CultureInfo.InvariantCulture))
            {
                vdir = String.Empty;
            }
            else if (!partialPath.StartsWith("/"))
            {
                partialPath = "/" + partialPath;
            }

            if (includeVersion)
            {
                result = String.Format("{0}{1}?v={2}",
                                        vdir,
                                        partialPath,
                                        Configuration.Version);
            }
            else
            {
                result = String.Format("{0}{1}", vdir, partialPath);
            }


            return result;
        }
    }
}
