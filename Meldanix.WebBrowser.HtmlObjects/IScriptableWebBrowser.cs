using System;
using System.Threading.Tasks;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// Interface that defines common behavior that should be exhibited by all scriptable web browsers (real implementation wrappers)
    /// </summary>
    public interface IScriptableWebBrowser
    {
        #region Public properties
        
        /// <summary>
        /// Gets/sets whether the web browser should automatically handle load of the HTML Object proxies
        /// </summary>
        /// <remarks>
        /// If this property is set to <see langword="false"/>, this object will not support <see cref="RegisterAndBindScriptObjectAsync(object, bool)"/>.
        /// This type can be used by multiple scriptable web browsers while one instance is being shut down and a new instance is being started.  Since control
        /// often goes back and forth between instances during shutdown in this case, it's beneficial to be able to set this property to <see langword="false"/>
        /// when the browser is being shut down, and then set it back to <see langword="true"/> afterwards.
        /// </remarks>
        bool HandleHtmlObjectProxyOnLoad { get; set; }

        /// <summary>
        /// Gets a value indicating whether HTML Object proxies have been loaded yet
        /// </summary>
        bool AreHtmlProxiesLoaded { get; }

        #endregion // Public properties

        #region Public functions

        /// <summary>
        /// Executes a JavaScript method with the specified name and parameters on the web browser
        /// </summary>
        /// <param name="method">The name of the method to execute.  Note this can be a qualified property name in JavaScript, including, a sequence of property names separated by dots</param>
        /// <param name="methodParams">Any parameters to pass to the method</param>
        /// <returns>The return value of the JavaScript method, or <see langword="null"/> if the method returned <see langword="null"/>.</returns>
        Task<Object> ExecuteMethodAsync(string method, params object[] methodParams);

        /// <summary>
        /// Executes a piece of JavaScript or HTML code on the web browser.
        /// </summary>
        /// <param name="script">The code to execute</param>
        /// <param name="timeout">The amount of time to wait before assuming the script is hanging and just giving up on it.  This can be <see langword="null"/> to wait indefinitely for the script to complete.</param>
        /// <returns>The return value of the code execution, or <see langword="null"/> if the code returns <see langword="null"/></returns>
        /// <remarks>Supported types are bool, int, double, string, <see cref="System.DateTime"/>, and lists of those types.
        /// All other types result in <see langword="null"/>, even if no exception occurs.</remarks>
        /// <exception cref="JavaScriptEvaluationException"/>
        /// <exception cref="JavaScriptTimeoutException"/>
        /// <exception cref="JavaScriptException"/>
        Task<Object> RunScriptAsync(string script, TimeSpan? timeout = null);

        /// <summary>
        /// Registers the specified object for use in JavaScript and binds it to the browser
        /// </summary>
        /// <param name="objectToBind">The object to bind to the browser.  After these functions are called, the object can be accessed using the MeldanixWebBrowser._evaluateScriptObject variable in JavaScript code on the browser</param>
        /// <param name="isAsync">Whether the binding should be done asynchronously or synchronously with the code that calls this function</param>
        /// <returns>The name of the bound JavaScript object</returns>
        /// <exception cref="WebBrowserNotInitializedException"/>
        /// <exception cref="System.IO.FileNotFoundException"/>
        Task<string> RegisterAndBindScriptObjectAsync(Object objectToBind, bool isAsync = true);

        /// <summary>
        /// Unregisters a previously bound script object
        /// </summary>
        /// <param name="scriptObject"></param>
        void UnregisterScriptObject(Object scriptObject);

        /// <summary>
        /// Unregisters all previously bound script objects
        /// </summary>
        void UnregisterAllScriptObjects();

        /// <summary>
        /// Determines if the specified object has been bound
        /// </summary>
        /// <param name="scriptObject">The object that was bound with <see cref="RegisterAndBindScriptObjectAsync(object, bool)"/></param>
        /// <param name="scriptObjectName">The name of the script object that was generated</param>
        /// <returns>true if the script has been bound to the browser and can be referenced out of JavaScript, false otherwise</returns>
        bool IsScriptObjectBound(Object scriptObject, out string scriptObjectName);
        #endregion // Public functions
    }
}
