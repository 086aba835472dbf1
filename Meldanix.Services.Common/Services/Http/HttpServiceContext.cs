namespace Meldanix.Services.Common.Services.Http
{
  /// <summary>
  ///   The HttpServiceContext class contains information relevant to a http service request; including the
  ///   http request, http response that will be used by the service request.
  /// </summary>
  public abstract class HttpServiceContext
  {
    /// <summary>
    /// Supplies the authenticator that the dispatcher calls before any handler runs; a null result
    /// there means the request is refused with 403.
    /// </summary>
    public abstract AuthenticationContextBase AuthenticationContext { get; }

    public virtual bool IsDebuggingEnabled
    {
      get { return false; }
    }

    /// <summary>
    /// When this returns non-null, the dispatcher runs the handler inside a lock on it, so handlers
    /// sharing one lock object run one at a time.
    /// </summary>
    public virtual object ProcessingLock
    {
      get { return null; }
    }

    /// <summary>
    ///   The http request for the http context.
    /// </summary>
    public abstract IHttpRequest Request { get; protected set; }

    /// <summary>
    ///   The http response for the http context.
    /// </summary>
    public abstract IHttpResponse Response { get; protected set; }

    /// <summary>
    ///   Gets the value of a query string parameter or form parameter.
    /// </summary>
    /// <param name="name">The name of the parameter.</param>
    public abstract string Get(string name);

    /// <summary>
    ///   Gets a file specified using an html form's file upload field.
    /// </summary>
    /// <param name="name">The name of the file upload field.</param>
    public abstract IHttpPostedFile GetFile(string name);
  }
}
