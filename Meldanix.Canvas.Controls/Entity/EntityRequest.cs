/*
 * Wraps a single service request to the "Entity" provider and gives subclasses one parameter set
 * and one execution path. Execute runs the PrepareForExecution hook and attaches an authentication
 * token holding the current HTTP session's "sessionId". It then sends the request as a one-element
 * list, takes the first response, validates it and keeps it in _response for later reads.
 */
using Meldanix.Applications.Web.SOA;
using Meldanix.Public;
using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Canvas.Controls.Entity
{
  public class EntityRequest
  {
    protected IRequest Request { get; private set; }
    protected bool _isPrepared;
    protected IResponse _response;

    protected IResponse Response
    {
      get { return this._response; }
    }

    public EntityRequest()
    {
      this.Request = new Request();
      this.Request.ServiceProvider = "Entity";
    }

    public string Name
    {
      get { return this.Request.Name; }
      set { this.Request.Name = value; }
    }

    protected IParameter GetExistingParameter(string paramName)
    {
      foreach (IParameter par in this.Request.Parameters)
      {
        // Returns the first parameter with a matching name, so RemoveExistingParameter removes
        // only that first match.
        if (par.Name == paramName) return par;
      }
      return null;
    }

    protected void RemoveExistingParameter(string paramName)
    {
      IParameter existingPar = GetExistingParameter(paramName);
      if (null != existingPar)
        this.Request.Parameters.Remove(existingPar);
    }

    public void AddParameter(string paramName, string value)
    {
      this.Request.AddParameter(paramName, value);
    }

    public void AddParameter(string paramName, long value)
    {
      this.Request.AddParameter(paramName, value);
    }

    public void AddParameter(string paramName, object value)
    {
      this.Request.AddParameter(paramName, value);
    }

    public void AddParameter(string paramName, bool value)
    {
      this.Request.AddParameter(paramName, value);
    }

    public void AddParameter(string paramName, System.DateTime value)
    {
      this.Request.AddParameter(paramName, value);
    }

    public IRequest GetPreparedRequest()
    {
      PrepareForExecution();
      return this.Request;
    }

    /// <summary>
    /// Subclasses read the stored _response after this call; the parameterless Execute routes here
    /// through DefaultRequestManager.
    /// </summary>
    public virtual IResponse Execute(IServiceClient requestManager)
    {
      PrepareForExecution();

      var requestList = WrapSingleRequest(Request);
      // EXECUTE
      IResponseList responseInfoList = requestManager.Execute(requestList);

      // An empty response list gives a new empty Response rather than null, so Validate is always
      // called on an object.
      this._response = UnwrapSIngleResponse(responseInfoList);
      _response.Validate();
      return this._response;
    }

    public virtual IResponse Execute()
    {
      this._response = Execute(DefaultRequestManager);
      return this._response;
    }

    /// <summary>
    /// Virtual hook run by both Execute and GetPreparedRequest; this base version only marks the
    /// request as prepared.
    /// </summary>
    public virtual void PrepareForExecution()
    {
      this._isPrepared = true;
    }

    public static IServiceClient DefaultRequestManager
    {
      get { return Accessor.ServiceClient; }
    }

    private IResponse UnwrapSIngleResponse(IResponseList responseList)
    {
      if (responseList.Count > 0)
      {
        return responseList[0];
      }
      return new Response();
    }

    private RequestList WrapSingleRequest(IRequest request)
    {
      request.AuthenticationToken = new AuthenticationToken();
      // Needs System.Web.HttpContext.Current with session state; the token value is null when the
      // session holds no "sessionId" string.
      request.AuthenticationToken.AddParameter("sessionID", System.Web.HttpContext.Current.Session["sessionId"] as string);


      return new RequestList { request };
    }

  }
}
