/*
 * Runs on the side that owns the real browser (_webBrowserInternalBase) and bridges it to the
 * paired TRemoteWebBrowserInternal. Properties and actions are forwarded to the real browser. Each
 * Start method runs a real browser operation under a task id that the remote side issued. Browser
 * events are relayed to the remote side's On methods. After a main frame finishes loading, it
 * registers an async and a sync CommunicationScriptObject and reports both names. On a main frame
 * load begin it first lets the remote side clear its script objects and then resets the remote
 * side's name completion.
 */
using System.Threading.Tasks;
using Meldanix.WebBrowser.Common.MessageHandler;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
  internal class RemoteWebBrowserInternalProxyBase<T, TRemoteWebBrowserInternal> : AppDomainProxyBase
    where T : RemoteWebBrowserInternalProxyBase<T, TRemoteWebBrowserInternal>
    where TRemoteWebBrowserInternal : RemoteWebBrowserInternalBase<TRemoteWebBrowserInternal, T>
  {
    /// <summary>
    /// Domain id used when filtering results for transfer and when creating communication script
    /// objects.
    /// </summary>
    protected int _originalDomainId;
    protected TRemoteWebBrowserInternal _remoteWebBrowser;
    protected LeaseManagerForRemoteObjects _leaseManager;
    /// <summary>
    /// The browser that does the actual work. Properties, actions and async methods here all
    /// delegate to it.
    /// </summary>
    protected IWebBrowser _webBrowserInternalBase;
    internal string SlotName { get; private protected set; }

    #region Properties

    public string Address {
      get => _webBrowserInternalBase.Address;
      set => _webBrowserInternalBase.Address = value;
    }

    public bool CanExecuteJavascriptInMainFrame
    {
      get => this._webBrowserInternalBase.CanExecuteJavascriptInMainFrame;
    }

    public int FPS => _webBrowserInternalBase.FPS;

    public bool HandleHtmlObjectProxyOnLoad
    {
      get => _webBrowserInternalBase.HandleHtmlObjectProxyOnLoad;
      set => _webBrowserInternalBase.HandleHtmlObjectProxyOnLoad = value;
    }

    public bool AreHtmlProxiesLoaded => _webBrowserInternalBase.AreHtmlProxiesLoaded;

    public System.Drawing.Size Size
    {
      get => _webBrowserInternalBase.Size;
      set => _webBrowserInternalBase.Size = value;
    }

    #endregion

    #region Async Methods
    
    /// <summary>
    /// The real browser operation is wrapped in a local function and started by
    /// Slave_StartAsyncMethodBase with the given task id and _remoteWebBrowser.
    /// </summary>
    public void StartWaitingOnLoadingStateChangedCompletionTask(string taskId)
    {
      Task<bool> task()
      {
        return _webBrowserInternalBase.LoadingStateChangedCompletionTask;
      }
      this.Slave_StartAsyncMethodBase<bool>(
        taskId, task, _remoteWebBrowser);
    }

    public async void StartExecuteMethodAsync(string taskId, string methodName, params object[] methodParams)
    {
      async Task<object?> task()
      {
        var scriptResult = await _webBrowserInternalBase.ExecuteMethodAsync(methodName, methodParams).ConfigureAwait(false);
        // The result is filtered for transfer using _originalDomainId. The remote side filters it
        // again when it receives it.
        return ParameterFilterUtil.FilterSingleObjectOnDefaultDomain(scriptResult, _originalDomainId);
      }
      Slave_StartAsyncMethodBase<object?>(
        taskId, task, _remoteWebBrowser);
    }

    public async void StartRunScriptAsync(string taskId, string script, System.TimeSpan? timeSpan = null)
    {
      async Task<object?> task()
      {
        var scriptResult = await _webBrowserInternalBase.RunScriptAsync(script, timeSpan).ConfigureAwait(false);
        return ParameterFilterUtil.FilterSingleObjectOnDefaultDomain(scriptResult, _originalDomainId);
      }
      Slave_StartAsyncMethodBase<object?>(
        taskId, task, _remoteWebBrowser);
    }

    public async void StartPrintToPDFAsync(
      string taskId, 
      string pdfWritePath, 
      bool isHeaderFooterEnabled, 
      bool isLandscape, 
      bool backgroundsEnabled, 
      MarginType marginType)
    {
      Task<bool> task()
      {
        return _webBrowserInternalBase.PrintToPDFAsync(pdfWritePath, 
                 isHeaderFooterEnabled, isLandscape, backgroundsEnabled, marginType);
      }
      Slave_StartAsyncMethodBase<bool>(
        taskId, task, _remoteWebBrowser);
    }

    #endregion

    #region Event Handlers

    protected void OnLoadingStateChanged(object sender, LoadStateChangedEventArgs args)
    {
      _remoteWebBrowser.OnLoadingStateChanged(
        args.IsLoading, args.CanGoBack, args.CanGoForward, args.CanReload);
    }

    /// <summary>
    /// For a main frame, binds the two communication objects one after another and reports their
    /// names. FrameLoadEnd on the remote side is raised only after those awaits. As a result, when
    /// handlers there run, the names are already published.
    /// </summary>
    protected async void OnFrameLoadEnd(object sender, FrameLoadEndEventArgs args)
    {
      if (args.IsMainFrame)
      {
        string? asyncScriptObjectName = null;
        if (_webBrowserInternalBase.CanExecuteJavascriptInMainFrame)
        {
          var communicationScriptObjectAsync = new CommunicationScriptObject<TRemoteWebBrowserInternal, T>(_originalDomainId, _remoteWebBrowser);
          asyncScriptObjectName = await _webBrowserInternalBase.RegisterAndBindScriptObjectAsync(communicationScriptObjectAsync).ConfigureAwait(false);
        }
       
        string? syncScriptObjectName = null;
        // The check is repeated before the sync binding. Either name stays null when JavaScript
        // cannot run in the main frame.
        if (_webBrowserInternalBase.CanExecuteJavascriptInMainFrame)
        {
          var communicationScriptObject = new CommunicationScriptObject<TRemoteWebBrowserInternal, T>(_originalDomainId, _remoteWebBrowser);
          syncScriptObjectName = await _webBrowserInternalBase.RegisterAndBindScriptObjectAsync(communicationScriptObject, false).ConfigureAwait(false);
        }
        // The names are reported only when both bindings succeeded. Otherwise the remote
        // completion source stays pending, and RegisterAndBindScriptObjectAsync calls on the
        // remote side keep waiting.
        if (asyncScriptObjectName != null && syncScriptObjectName != null)
        {
          _remoteWebBrowser.SetCommunicationScriptObjectNameComplete(asyncScriptObjectName, syncScriptObjectName);
        }
      }

      _remoteWebBrowser.OnFrameLoadEnd(args.IsMainFrame, args.Url, args.HttpStatusCode);
    }

    protected void OnFrameLoadBegin(object sender, FrameLoadBeginEventArgs args)
    {
      _remoteWebBrowser.OnFrameLoadBegin(args.IsMainFrame, args.Url);
      // The remote maps are cleared first, then the completion is reset. Registrations made from
      // now on wait for the names of the new page.
      if (args.IsMainFrame)
      {
        _remoteWebBrowser.ResetCommunicationScriptObjectNameCompletion();
      }
    }

    protected void OnJavaScriptException(IWebBrowserJavascriptException exception)
    {
      _remoteWebBrowser.OnJavaScriptException(exception);
    }

    protected void OnHtmlElementClicked(string id)
    {
      _remoteWebBrowser.OnHtmlElementClicked(id);
    }

    protected void OnHtmlDocumentScrolled(int scrollLeft, int scrollTop)
    {
      _remoteWebBrowser.OnHtmlDocumentScrolled(scrollLeft, scrollTop);
    }
    
    #endregion    

    #region ScriptObject Methods

    public bool IsScriptObjectBound(object scriptObject, out string scriptObjectName)
    {
      return _webBrowserInternalBase.IsScriptObjectBound(scriptObject, out scriptObjectName);
    }

    #endregion

    #region Actions

    public void Reload()
    {
      _webBrowserInternalBase.Reload();
    }

    public void UnregisterAllScriptObjects()
    {
      _webBrowserInternalBase.UnregisterAllScriptObjects();
    }

    public void UnregisterScriptObject(object scriptObject)
    {
      _webBrowserInternalBase.UnregisterScriptObject(scriptObject);
    }

    #endregion

    #region Dispose Members

    public void Dispose()
    {
      _webBrowserInternalBase.Dispose();
      _leaseManager.Dispose();
    }

    #endregion
  }
}
