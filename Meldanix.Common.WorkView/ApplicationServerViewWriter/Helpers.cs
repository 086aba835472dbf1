namespace Meldanix.Common.WorkView.ApplicationServerViewWriter
{
    public static class Helpers
    {
        // used in our VW Renderer and Document Designer. Do not change without checking all scripts.
        /// <summary>
        /// Gets the version of script that should be returned to client-side frameworks.
        /// The returned value should be passed back to JavaScript and referenced via __hwpObject.WebBrowswerType.scriptVersionCode 
        /// </summary>
        /// <param name="type">The type to convert</param>
        /// <returns>Returns the integer value of the type</returns>
        public static long GetWebClientBasedScriptVersionCode(WebBrowserType type)
        {
            // The codes 0, 1 and 2 are read by client-side script, so they must stay stable; they
            // differ from the enum values 7, 9 and 1.
            switch (type)
            {
                case WebBrowserType.IE7Compatible:
                    return 0;

                case WebBrowserType.IE9OrLater:
                    return 1;

                case WebBrowserType.Other:
                    return 2;

                default:
                    // Unknown, the enum's zero value, lands here and throws, so a browser type
                    // must be resolved before calling.
                    throw new System.ApplicationException("Unable to determine the type because an unsupported browser was detected.");
            }
        }
    }
}
