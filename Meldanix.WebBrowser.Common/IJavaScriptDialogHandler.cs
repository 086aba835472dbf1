namespace Meldanix.WebBrowser.Common
{
  /// <summary>
  /// Lets the application replace the browser's built-in alert, confirm and prompt dialogs.
  /// </summary>
  public interface IJavaScriptDialogHandler
  {
    /// <summary>
    /// Called to run a JavaScript dialog. The |defaultPromptText| value is honored if it contains
    /// a valid value. Execute |callback| once the dialog is dismissed.
    /// </summary>
    /// <param name="dialogType">what type of dialog it is</param>
    /// <param name="dialogMessage">message to be displayed on the dialog</param>
    /// <param name="defaultPromptText">default text if the dialog needs input</param>
    /// <param name="callback">object passed to this method to be called after the dialog is resolved</param>
    /// <returns>return TRUE if the application will show a custom dialog and handle the javascript dialog event</returns>
    bool OnJavaScriptDialogEvent(JSDialogType dialogType,
                                 string dialogMessage,
                                 string defaultPromptText,
                                 IWebBrowserJSDialogCallback callback);
  }
}
