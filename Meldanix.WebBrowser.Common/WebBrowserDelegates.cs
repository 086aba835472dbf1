using System;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Contains all the browser's delegates
    /// </summary>
    public static class WebBrowserDelegates
    {
        /// <summary>
        /// Called just before the browser navigates to a URL
        /// </summary>
        /// <param name="uri">the URI the browser is about to load</param>
        /// <param name="cancel">Set to true if you want to block navigation to the URL</param>
        public delegate void BeforeNavigateDelegate(Uri uri, ref bool cancel);

        /// <summary>
        /// Called when an HTML form is about to be submitted (but before the onsubmit is evaluated).
        /// </summary>
        /// <param name="postDataStr">a String representation of form fields and their values</param>
        /// <param name="cancel">Set to true if you want to block form submission</param>
        public delegate void FormSubmitDelegate(string postDataStr, ref bool cancel);
    }
}
