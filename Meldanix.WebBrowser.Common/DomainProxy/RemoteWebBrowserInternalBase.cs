/*
 * Presents an IWebBrowser whose properties, actions and async operations are forwarded to a paired
 * TRemoteWebBrowserInternalProxy, while calls coming back from that proxy are routed to optional
 * handler objects and to event delegates. The two generic parameters pair this class with its
 * proxy type, so each side can hold a strongly typed reference to the other. Script objects are
 * bound in two steps: the proxy reports the async and sync communication object names through
 * SetCommunicationScriptObjectNameComplete, and RegisterAndBindScriptObjectAsync waits for those
 * names before injecting JavaScript. Two dictionaries track bound objects in both directions and
 * are emptied whenever a main frame begins loading.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.WebBrowser.Common.MessageHandler;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
  internal abstract class RemoteWebBrowserInternalBase<T, TRemoteWebBrowserInternalProxy> : AppDomainProxyBase, IWebBrowser
    where T : RemoteWebBrowserInternalBase<T, TRemoteWebBrowserInternalProxy>
    where TRemoteWebBrowserInternalProxy : RemoteWebBrowserInternalProxyBase<TRemoteWebBrowserInternalProxy, T>
  {
    /// <summary>
    /// Completed with the async and sync communication object names after a main frame load.
    /// RegisterAndBindScriptObjectAsync awaits it, so a registration started while a page is
    /// loading resumes only once the names are known.
    /// </summary>
    protected TaskCompletionSource<CommunicationScriptObjectNamesResult> _communicationScriptObjectNamesCompletionSource = new TaskCompletionSource<CommunicationScriptObjectNamesResult>();
    /// <summary>
    /// Maps each generated JavaScript object name to its proxy. SetScriptObjectCalled uses it to
    /// route calls from the page to the right .NET object.
    /// </summary>
    protected Dictionary<string, ScriptObjectProxy<T, TRemoteWebBrowserInternalProxy>> _scriptObjectName2ScriptObjectProxy = new Dictionary<string, ScriptObjectProxy<T, TRemoteWebBrowserInternalProxy>>();
    /// <summary>
    /// Reverse of the map above, keyed by the bound .NET object. Both maps are added to, removed
    /// from and cleared together, so an entry in one always has its partner in the other.
    /// </summary>
    protected Dictionary<object, string> _scriptObject2JavaScriptObjectName = new Dictionary<object, string>();
    protected TRemoteWebBrowserInternalProxy _webBrowserProxy;
    protected LeaseManagerForRemoteObjects _leaseManager;

    public abstract Task<System.Drawing.Bitmap> ScreenshotAsync();

    #region Properties

    public string Address
    {
      get => _webBrowserProxy.Address;
      set => _webBrowserProxy.Address = value;
    }

    public bool CanExecuteJavascriptInMainFrame
    {
      get => this._webBrowserProxy.CanExecuteJavascriptInMainFrame;
    }

    public int FPS => _webBrowserProxy.FPS;

    public bool HandleHtmlObjectProxyOnLoad
    {
      get => _webBrowserProxy.HandleHtmlObjectProxyOnLoad;
      set => _webBrowserProxy.HandleHtmlObjectProxyOnLoad = value;
    }

    public bool AreHtmlProxiesLoaded => _webBrowserProxy.AreHtmlProxiesLoaded;

    public System.Drawing.Size Size
    {
      get => _webBrowserProxy.Size;
      set => _webBrowserProxy.Size = value;
    }

    #endregion

    #region Handlers

    /// <summary>
    /// This and the other bool-returning forwards yield false when no handler is assigned. Per
    /// IJavaScriptDialogHandler, false means no custom dialog is shown.
    /// </summary>
    internal bool OnJavaScriptDialogEvent(
      JSDialogType dialogType, 
      string dialogMessage, 
      string defaultPromptText, 
      IWebBrowserJSDialogCallback callback)
    {
      return JavaScriptDialogHandler != null && JavaScriptDialogHandler.OnJavaScriptDialogEvent(
               dialogType, dialogMessage, defaultPromptText, callback);
    }
    public IJavaScriptDialogHandler JavaScriptDialogHandler { get; set; }

    internal bool DoClose()
    {
      return LifeSpanHandler != null && LifeSpanHandler.DoClose();
    }

    internal void OnAfterCreated()
    {
      if (LifeSpanHandler != null)
      {
        LifeSpanHandler.OnAfterCreated();
      }
    }

    internal void OnBeforeClose()
    {
      if (LifeSpanHandler != null)
      {
        LifeSpanHandler.OnBeforeClose();
      }
    }

    internal bool OnBeforePopup(string targetUrl)
    {
      return LifeSpanHandler != null && LifeSpanHandler.OnBeforePopup(targetUrl);
    }

    public IWebBrowserLifeSpanHandler LifeSpanHandler { get; set; }

    internal void OnBeforeDownload(IWebBrowserDownloadCallback callback)
    {
      if (DownloadHandler is {})
      {
        DownloadHandler.OnBeforeDownload(callback);
      }
    }

    internal void OnDownloadUpdated(IWebBrowserDownloadItemCallback callback)
    {
      if (DownloadHandler is {})
      {
        DownloadHandler.OnDownloadUpdated(callback);
      }
    }
    public IWebBrowserDownloadHandler DownloadHandler { get; set; }

    internal void OnBeforeContextMenu(IWebBrowserMenuModel model)
    {
      if (MenuHandler != null)
      {
        MenuHandler.OnBeforeContextMenu(model);
      }
    }

    internal bool OnContextMenuCommand()
    {
      return MenuHandler != null && MenuHandler.OnContextMenuCommand();
    }

    internal void OnContextMenuDismissed()
    {
      if (MenuHandler != null)
      {
        MenuHandler.OnContextMenuDismissed();
      }
    }

    internal bool RunContextMenu()
    {
      return MenuHandler != null && MenuHandler.RunContextMenu();
    }
    public IWebBrowserMenuHandler MenuHandler { get; set; }

    internal bool OnKeyEvent(
      KeyType type, 
      WebBrowserModifiers modifiers, 
      int windowsKeyCode, 
      int nativeKeyCode, 
      bool isSystemKey)
    {
      return KeyboardHandler != null && KeyboardHandler.OnKeyEvent(
               type, modifiers, windowsKeyCode, nativeKeyCode, isSystemKey);
    }

    /// <summary>
    /// When no keyboard handler is set, isKeyboardShortcut keeps the value the caller passed in.
    /// Otherwise the handler may change it.
    /// </summary>
    internal bool OnPreKeyEvent(
      KeyType type,
      WebBrowserModifiers modifiers,
      int windowsKeyCode,
      int nativeKeyCode,
      bool isSystemKey,
      ref bool isKeyboardShortcut)
    {
      return KeyboardHandler != null && KeyboardHandler.OnPreKeyEvent(
               type, modifiers, windowsKeyCode, nativeKeyCode, isSystemKey, ref isKeyboardShortcut);
    }
    public IWebBrowserKeyboardHandler KeyboardHandler { get; set; }

    #endregion

    #region Script Object

    /// <summary>
    /// The source is replaced only once it has completed. Callers still awaiting an incomplete
    /// source keep waiting on that same task, which the next
    /// SetCommunicationScriptObjectNameComplete fulfils.
    /// </summary>
    internal void ResetCommunicationScriptObjectNameCompletion()
    {
      if (_communicationScriptObjectNamesCompletionSource == null ||
          _communicationScriptObjectNamesCompletionSource.Task.IsCompleted)
      {
        _communicationScriptObjectNamesCompletionSource = new TaskCompletionSource<CommunicationScriptObjectNamesResult>();
      }
    }

    internal void SetCommunicationScriptObjectNameComplete(string asyncScriptObjectName, string syncScriptObjectName)
    {
      // A second report for the same source is ignored. Without this check, SetResult would throw
      // on a task that has already completed.
      if (!_communicationScriptObjectNamesCompletionSource.Task.IsCompleted)
      {
        var result = new CommunicationScriptObjectNamesResult(asyncScriptObjectName, syncScriptObjectName);
        _communicationScriptObjectNamesCompletionSource.SetResult(result);
      }
    }

    /// <summary>
    /// Binds objectToBind under a JavaScript name and injects its script into the page. Binding the
    /// same object again reuses its existing name and proxy. The script is still injected again,
    /// built for whichever communication object isAsync selects. Example: a first call with object
    /// A creates a proxy and adds both map entries. A second call with A finds it through
    /// IsScriptObjectBound and returns the same name.
    /// </summary>
    public async Task<string> RegisterAndBindScriptObjectAsync(object objectToBind, bool isAsync = true)
    {
      var communicationScriptObjectNamesResult = await _communicationScriptObjectNamesCompletionSource.Task.ConfigureAwait(false);
      var communicationScriptObjectName = isAsync ? communicationScriptObjectNamesResult.AsyncCommunicationScriptObjectName : communicationScriptObjectNamesResult.SyncCommunicationScriptObjectName;
      if (!IsScriptObjectBound(objectToBind, out var javascriptObjectName))
      {
        var scriptObjectProxy = new ScriptObjectProxy<T, TRemoteWebBrowserInternalProxy>(objectToBind, communicationScriptObjectName);
        javascriptObjectName = scriptObjectProxy.JavaScriptObjectName;
        _scriptObjectName2ScriptObjectProxy.Add(javascriptObjectName, scriptObjectProxy);
        _scriptObject2JavaScriptObjectName.Add(objectToBind, javascriptObjectName);
      }
      var scriptToInject =
          _scriptObjectName2ScriptObjectProxy[javascriptObjectName].GetJavaScriptToInjectForScriptObject(communicationScriptObjectName);
      // The generated script is wrapped in an immediately invoked function before it is run.
      await RunScriptAsync($"(function(){{{scriptToInject}}})();").ConfigureAwait(false);
      return javascriptObjectName;
    }

    /// <summary>
    /// Routes a call from the page to the bound object's proxy. It returns null when the name is
    /// not registered, for example after UnregisterScriptObject or after a main frame load cleared
    /// the maps.
    /// </summary>
    internal object? SetScriptObjectCalled(string scriptObjectName, string method, object[] parameters)
    {
      if (_scriptObjectName2ScriptObjectProxy.TryGetValue(scriptObjectName, out var scriptObjectProxy))
      {        
        if (scriptObjectProxy != null)
        {
          // Parameters are filtered before being passed to the reflected method.
          var filteredParameters = ParameterFilterUtil.FilterParametersOnWPFDomain(parameters);
          return scriptObjectProxy.CallMethodOnScriptObject(method, filteredParameters);
        }
      }
      return null;
    }

    public bool IsScriptObjectBound(object scriptObject, out string scriptObjectName)
    {
      return _scriptObject2JavaScriptObjectName.TryGetValue(scriptObject, out scriptObjectName);
    }

    public void UnregisterAllScriptObjects()
    {
      // The keys are copied first because UnregisterScriptObject removes entries. Removing them
      // while enumerating the live key collection would throw.
      foreach (object obj in new List<object>(_scriptObject2JavaScriptObjectName.Keys))
      {
        UnregisterScriptObject(obj);
      }
    }

    public void UnregisterScriptObject(object scriptObject)
    {
      if (_scriptObject2JavaScriptObjectName.TryGetValue(scriptObject, out var javascriptObjectName))
      {
        // Sets the page's window property to null without awaiting the script. Both map entries
        // are then removed, so later calls from the page for this name return null.
        RunScriptAsync($"(function(){{window.{javascriptObjectName} = null;}})();");
        _scriptObject2JavaScriptObjectName.Remove(scriptObject);
        _scriptObjectName2ScriptObjectProxy.Remove(javascriptObjectName);
      }
    }

    #endregion

    #region Async Methods

    public Task<bool> LoadingStateChangedCompletionTask
    {
      get
      {
        // Each read of this property starts a new wait on the proxy under a fresh task. Repeated
        // reads therefore do not share one task.
        void method(string taskId)
        {
          _webBrowserProxy.StartWaitingOnLoadingStateChangedCompletionTask(taskId);
        }
        return Master_ExecuteAsyncMethodBase<bool>(method);
      }
    }

    public async Task<object?> ExecuteMethodAsync(string methodName, params object[] methodParams)
    {
      void method(string taskId)
      {
        _webBrowserProxy.StartExecuteMethodAsync(taskId, methodName, methodParams);
      }
      // The local function forwards the task id it is given to the proxy, which starts the work.
      // The awaited result is then filtered back for this side.
      var scriptResult = await Master_ExecuteAsyncMethodBase<object?>(method).ConfigureAwait(false);
      return ParameterFilterUtil.FilterSingleObjectOnWPFDomain(scriptResult);
    }

    public async Task<object?> RunScriptAsync(string script, System.TimeSpan? timeSpan = null)
    {
      void method(string taskId)
      {
        _webBrowserProxy.StartRunScriptAsync(taskId, script, timeSpan);
      }
      var scriptResult = await Master_ExecuteAsyncMethodBase<object?>(method).ConfigureAwait(false);
      return ParameterFilterUtil.FilterSingleObjectOnWPFDomain(scriptResult);
    }

    public Task<bool> PrintToPDFAsync(
      string pdfWritePath, 
      bool isHeaderFooterEnabled, 
      bool isLandscape, 
      bool backgroundsEnabled, 
      MarginType marginType)
    {
      void method(string taskId)
      {
        _webBrowserProxy.StartPrintToPDFAsync(
          taskId, pdfWritePath, isHeaderFooterEnabled, isLandscape, backgroundsEnabled, marginType);
      }
      return Master_ExecuteAsyncMethodBase<bool>(method);
    }

    #endregion

    #region Events

    public System.Action<object, LoadStateChangedEventArgs>? LoadingStateChanged { get; set; }

    internal void OnLoadingStateChanged(
      bool isLoading, bool canGoBack, bool canGoForward, bool canReload)
    {
      LoadingStateChanged?.Invoke(this, new LoadStateChangedEventArgs(
                                          this, isLoading, canGoBack, canGoForward, canReload));
    }

    public System.Action<object, FrameLoadEndEventArgs>? FrameLoadEnd { get; set; }

    internal void OnFrameLoadEnd(bool isMainFrame, string? url, int httpStatusCode)
    {
      FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(
                                   this, isMainFrame, url, httpStatusCode));
    }

    public System.Action<object, FrameLoadBeginEventArgs>? FrameLoadBegin { get; set; }

    internal void OnFrameLoadBegin(bool isMainFrame, string? url)
    {
      // Objects bound to the previous page are forgotten on a main frame load. The maps are
      // cleared before FrameLoadBegin handlers run, so objects have to be registered again for the
      // new page.
      if (isMainFrame)
      {
        _scriptObjectName2ScriptObjectProxy.Clear();
        _scriptObject2JavaScriptObjectName.Clear();
      }
      FrameLoadBegin?.Invoke(this, new FrameLoadBeginEventArgs(
                                   this, isMainFrame, url));
    }

    public System.Action<IWebBrowserJavascriptException>? JavaScriptException { get; set; }

    internal void OnJavaScriptException(IWebBrowserJavascriptException exception)
    {
      JavaScriptException?.Invoke(exception);
    }

    public System.Action<object, System.EventArgs>? BrowserDragLeave { get; set; }

    internal void OnBrowserDragLeave()
    {
      BrowserDragLeave?.Invoke(this, new System.EventArgs());
    }

    public event WebBrowserDelegates.FormSubmitDelegate? FormSubmit;
    /// <summary>
    /// Subscribers can set cancel to request cancellation. The value flows back to the caller
    /// through the ref parameter.
    /// </summary>
    protected void OnFormSubmit(string postDataStr, ref bool cancel)
    {
      FormSubmit?.Invoke(postDataStr, ref cancel);
    }

    public System.Action<string>? HtmlElementClicked { get; set; }

    internal void OnHtmlElementClicked(string id)
    {
      HtmlElementClicked?.Invoke(id);
    }

    public System.Action<int, int>? HtmlDocumentScrolled { get; set; }

    internal void OnHtmlDocumentScrolled(int scrollLeft, int scrollTop)
    {
      HtmlDocumentScrolled?.Invoke(scrollLeft, scrollTop);
    }

    public event WebBrowserDelegates.BeforeNavigateDelegate? BeforeNavigate;
    protected void OnBeforeNavigate(System.Uri uri, ref bool cancel)
    {
      BeforeNavigate?.Invoke(uri, ref cancel);
    }

    public event System.Action? RenderProcessTerminated;
    protected void OnRenderProcessTerminated()
    {
      RenderProcessTerminated?.Invoke();
    }

    #endregion

    #region Actions

    public void Reload()
    {
      _webBrowserProxy.Reload();
    }

    #endregion

    #region Dispose Members

    /// <summary>
    /// Disposes the proxy first, then the lease manager.
    /// </summary>
    public void Dispose()
    {
      _webBrowserProxy.Dispose();
      _leaseManager.Dispose();
    }

    #endregion
  }
}
