using System;
using Meldanix.WebBrowser.Common.MessageHandler;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Used to control the JS dialog which allows GPD to prompt the user with alerts, confirmations, and input requests
    /// </summary>
    public interface IWebBrowserJSDialogCallback : IDisposable
    {
        /// <summary>
        /// Continue with the JS request without input
        /// </summary>
        /// <param name="success">user accepted the callback prompt</param>
        void Continue(bool success);

        /// <summary>
        /// Continue via the Callback with data from user's input (used for Prompt)
        /// </summary>
        /// <param name="success">user accepted the callback prompt</param>
        /// <param name="userInput">data from a user providing input to the prompt</param>
        void Continue(bool success, string userInput);
    }
}
