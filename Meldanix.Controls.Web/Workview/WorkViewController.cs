/*
 * Handles WorkView web requests by reading the "method" form field (or, failing that, the query
 * string) and sending the call to one private method. Each method reads its inputs from the
 * request, converts numbers with Convert.ToInt64, builds a "Workview" service request through
 * MeldanixWebBase.Soa and runs it. It then passes the response to HandlePossibleRequestErrors
 * before reading any result parameters. Most methods turn the response into a contract object and
 * return it as JSON, which ProcessHandlerRequest writes to the response. The two download paths
 * stream a file straight into the response instead. Any exception becomes an ErrorObject JSON body
 * sent with status 200.
 */
namespace Meldanix.Controls.Web.Workview
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Net;
  using System.Runtime.Serialization;
  using System.Text;
  using System.Web;
  using System.Web.Script.Serialization;

  using Meldanix.Applications.Web;
  using Meldanix.Applications.Web.Handlers;
  using Meldanix.Applications.Web.Utilities;
  using Meldanix.Common.Core.WorkView.Models;
  using Meldanix.Controls.Web.Workview.Contracts;
  using Meldanix.Localization;
  using Meldanix.Public;
  using Meldanix.Public.Generic;
  using Meldanix.Types;
  using Meldanix.Types.Serialization;
  using Meldanix.WorkView;
  using Meldanix.WorkView.Shared.Models;
  using SimpleObject = Meldanix.Controls.Web.Workview.Contracts.SimpleObject;
  using FormData = Meldanix.Controls.Web.Workview.Contracts.FormData;

  /// <summary>
  /// Overrides ProcessHandlerRequest from MeldanixBaseHandler. Apart from one static readonly
  /// serializer, the class has no fields, so each method works only from the HttpContext or
  /// arguments it is given.
  /// </summary>
  public class WorkViewController : MeldanixBaseHandler
  {
    /// <summary>
    /// These values are the strings a client must send as "method". Note that SaveFilterOverrides
    /// maps to the value "SaveFilterUserOverrides", so a client has to send that value, not the
    /// constant's name. DownloadActionDisplayData is matched only when it comes in the query
    /// string.
    /// </summary>
    public static class Methods
    {
      public const string ExecuteUnityScriptsOnApplication = "ExecuteUnityScriptsOnApplication";
      public const string GetApplications = "GetApplications";
      public const string InitializeApplication = "InitializeApplication";
      public const string GetFilterBars = "GetFilterBars";
      public const string GetFilterBarItems = "GetFilterBarItems";
      public const string GetAllFilterBarItemsWithCounts = "GetAllFilterBarItemsWithCounts";
      public const string GetDirectCreationClasses = "GetDirectCreationClasses";
      public const string Actions = "Actions";
      public const string CheckClassRights = "CheckClassRights";
      public const string CopyObject = "CopyObject";
      public const string DetachRelatedObjects = "DetachRelatedObjects";
      public const string CreateObject = "CreateObject";
      public const string CreateAndAutoSaveAssociatedForm = "CreateAndAutoSaveAssociatedForm";
      public const string DeleteDocument = "DeleteDocument";
      public const string DeleteObject = "DeleteObject";
      public const string DeleteMultipleObjects = "DeleteMultipleObjects";
      public const string DisplayObject = "DisplayObject";
      public const string DownloadActionDisplayData = "DownloadActionDisplayData";
      public const string GetActionDisplayData = "GetActionDisplayData";
      public const string GetActionDisplayDataInformation = "GetActionDisplayDataInformation";
      public const string GetDependentObjectInfo = "GetDependentObjectInfo";
      public const string GetObjectFormData = "GetObjectFormData";
      public const string GetOnBaseFolders = "GetOnBaseFolders";
      public const string SaveObject = "SaveObject";
      public const string ResolveObjectId = "ResolveObjectId";
      public const string ResolveObjectIds = "ResolveObjectIds";
      public const string SaveFilterOverrides = "SaveFilterUserOverrides";
      public const string DeleteFilterUserOverrides = "DeleteFilterUserOverrides";
      public const string GetFilterCount = "GetFilterCount";
      public const string OnObjectClosing = "OnObjectClosing";
      public const string GetWorkViewControllerLocalizedStrings = "GetWorkViewControllerLocalizedStrings";
      public const string GetCalendarItem = "GetCalendarItem";
    }
    /// <summary>
    /// The main entry point code for the WorkView Controller.
    /// </summary>
    /// <param name="context">Context from the HTTP request.</param>
    protected override void ProcessHandlerRequest(HttpContext context)
    {
      // Holds the JSON text written in the finally block. It stays empty on the binary download
      // paths, where nothing is written from it.
      string action = string.Empty;
      // Set to true only after a download method returns. The finally block then leaves the
      // response body alone, because that method has already written the file. If a download
      // throws first, the flag stays false and the JSON error path is taken.
      bool binaryResponse = false;

      // Starts as OK and is replaced by the catch blocks. The finally block copies it to the
      // response before deciding whether to flip it.
      HttpStatusCode responseCode = HttpStatusCode.OK;

      // Every handler exception, including a failed number or JSON conversion of a form value, is
      // caught below and turned into an ErrorObject. The client therefore always gets a parsable
      // JSON body on non-binary calls.
      try
      {
        // Use a switch based on the method flag.
        switch (context.Request.Form["method"])
        {
          case WorkViewController.Methods.ExecuteUnityScriptsOnApplication:
            action = this.ExecuteUnityScriptsOnApplication(context);
            break;
          case WorkViewController.Methods.GetWorkViewControllerLocalizedStrings:
            action = this.GetWorkViewControllerLocalizedStrings(context);
            break;
          case WorkViewController.Methods.GetApplications:
            action = this.GetApplications(context);
            break;
          case WorkViewController.Methods.InitializeApplication:
            action = this.InitializeApplication(context);
            break;
          case WorkViewController.Methods.GetFilterBars:
            action = this.GetFilterBars(context);
            break;
          case WorkViewController.Methods.GetFilterBarItems:
            action = this.GetFilterBarItems(context);
            break;
          case WorkViewController.Methods.GetAllFilterBarItemsWithCounts:
            action = this.GetAllFilterBarItemsWithCounts(context);
            break;
          case WorkViewController.Methods.GetDirectCreationClasses:
            action = this.GetDirectCreationClasses(context);
            break;
          case WorkViewController.Methods.Actions:
            action = this.GetActions(context);
            break;
          case WorkViewController.Methods.CheckClassRights:
            action = this.CheckClassRights(context);
            break;
          case WorkViewController.Methods.DetachRelatedObjects:
            action = this.DetachRelatedObjects(context);
            break;
          case WorkViewController.Methods.CopyObject:
            action = this.CopyObject(context);
            break;
          case WorkViewController.Methods.CreateObject:
            action = this.CreateObject(context);
            break;
          case WorkViewController.Methods.CreateAndAutoSaveAssociatedForm:
            action = this.CreateAndAutoSaveAssociatedForm(context);
            break;
          case WorkViewController.Methods.DeleteDocument:
            action = this.DeleteDocument(context);
            break;
          case WorkViewController.Methods.DeleteObject:
            action = this.DeleteObject(context);
            break;
          case WorkViewController.Methods.DeleteMultipleObjects:
            action = this.DeleteMultipleObjects(context);
            break;
          case WorkViewController.Methods.DisplayObject:
            action = this.DisplayObject(context);
            break;
          case WorkViewController.Methods.GetActionDisplayDataInformation:
            action = this.GetActionDisplayDataInformation(context);
            break;
          // Form-posted download: streams the file bytes directly, so no JSON is produced.
          case WorkViewController.Methods.GetActionDisplayData:
            this.DownloadDisplayData(context);
            binaryResponse = true;
            break;
          case WorkViewController.Methods.GetDependentObjectInfo:
            action = this.GetDependentObjectInfo(context);
            break;
          case WorkViewController.Methods.GetObjectFormData:
            action = this.GetObjectFormData(context);
            break;
          case WorkViewController.Methods.SaveObject:
            action = this.SaveObject(context);
            break;
          case WorkViewController.Methods.OnObjectClosing:
            action = this.OnObjectClosing(context);
            break;
          case WorkViewController.Methods.GetOnBaseFolders:
            action = this.GetOnBaseFolders(context);
            break;
          case WorkViewController.Methods.SaveFilterOverrides:
            action = this.SaveFilterOverrides(context);
            break;
          case WorkViewController.Methods.DeleteFilterUserOverrides:
            action = this.DeleteFilterUserOverrides(context);
            break;
          case WorkViewController.Methods.GetFilterCount:
            action = this.GetFilterCount(context);
            break;
          case WorkViewController.Methods.GetCalendarItem:
            action = this.GetCalendarItem(context);
            break;
          case WorkViewController.Methods.ResolveObjectId:
            action = this.ResolveObjectId(context);
            break;
          case WorkViewController.Methods.ResolveObjectIds:
            action = this.ResolveObjectIds(context);
            break;
          // Reached for any unmatched form value, including a request with no "method" form field
          // at all (switching on null hits default). The query string is checked as a second place
          // to find the method.
          default:
            // For additional handler methods defined in querystring.
            switch (context.Request.QueryString["method"])
            {
              case WorkViewController.Methods.DownloadActionDisplayData:
                this.DownloadActionDisplayData(context);
                binaryResponse = true;
                break;
              default:
                // An unknown method becomes FileNotFoundException. That maps to 404 below, which
                // the finally block flips to 200 with the error message in JSON.
                throw new FileNotFoundException();
            }

            break;
        }

        responseCode = HttpStatusCode.OK;
      }
      catch (ServiceException sex)
      {
        // A ServiceException carries its text in its Error object rather than in Message, so that
        // text is read instead.
        responseCode = HttpStatusCode.InternalServerError;
        var errorObject = new ErrorObject();
        errorObject.Error = sex.Error.Message;
        action = errorObject.ToJSON();
      }
      catch (FileNotFoundException fex)
      {
        // The exception's own message goes to the client in the ErrorObject.
        responseCode = HttpStatusCode.NotFound;
        var errorObject = new ErrorObject();
        errorObject.Error = fex.Message;
        action = errorObject.ToJSON();
      }
      catch (Exception ex)
      {
        // Catch-all for everything else, including the plain Exceptions thrown by
        // HandlePossibleRequestErrors. It must stay after the more specific catches.
        responseCode = HttpStatusCode.InternalServerError;
        var errorObject = new ErrorObject();
        errorObject.Error = ex.Message;
        action = errorObject.ToJSON();
      }
      finally
      {
        // On binary responses this status is final. On JSON responses an error status is
        // overwritten just below.
        context.Response.StatusCode = (int)responseCode;
        if (!binaryResponse)
        {
          if ((responseCode == HttpStatusCode.InternalServerError) || (responseCode == HttpStatusCode.NotFound))
          {
            //Change the status code for all failures to OK
            //On the client side we use the success callback allways because we need to have the actual message back to
            //the client. Unfortunately, if you send a 404 or 500 error, the 
            //response data gets stripped and that is the error message.
            //So we flip the status code back to 200 and send a JSON message back with the error message 
            //so the client can handle it appropriately
            context.Response.StatusCode = 200;
          }
          // Disposing the writer flushes the text and also disposes the response output stream, so
          // nothing can be written to the body after this block.
          using (StreamWriter sw = new StreamWriter(context.Response.OutputStream, Encoding.UTF8))
          {
            sw.Write(action);
          }
        }
      }
    }

    /// <summary>
    /// Sends the same Canvas\Applications\InitializeApplication service call as
    /// InitializeApplication and builds the same ApplicationInitData. With licenseAcquired false,
    /// maxLicensesReached picks between the concurrent-license message and the no-licenses message.
    /// With licenseAcquired true, the message is empty.
    /// </summary>
    private string ExecuteUnityScriptsOnApplication(HttpContext context)
    {
      long appId = Convert.ToInt64(context.Request.Form["ApplicationID"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Applications\\InitializeApplication");
      request.AddParameter("ApplicationID", appId);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      var appInit = new ApplicationInitData();
      // Both flags go through Convert.ToBoolean on their string form, so the service values must
      // read "True" or "False" (any case). Anything else throws FormatException, which reaches the
      // client as a JSON error.
      appInit.LicenseAcquired = Convert.ToBoolean(response.Parameters.Values["licenseAcquired"].ToString());
      appInit.MaxLicensesReached = Convert.ToBoolean(response.Parameters.Values["maxLicensesReached"].ToString());
      if (appInit.LicenseAcquired == false)
      {
        if (appInit.MaxLicensesReached)
        {
          appInit.ErrorMessage = Strings.GetString("STR_RC_LOGINFAILURECONCURRENTLICENSE");
        }
        else
        {
          appInit.ErrorMessage = Strings.GetString("STR_RC_NO_WORKVIEW_LICENSES_FOUND");
        }
      }
      else
      {
        appInit.ErrorMessage = "";
      }
      return appInit.ToJSON();
    }


    /// <summary>
    /// The client's form fields are renamed to the service's parameter names (formAssociationId
    /// becomes eFormAssociationId). The returned doctype id, template id and form XML are
    /// repackaged into FormData.
    /// </summary>
    private string GetObjectFormData(HttpContext context)
    {
      long appId = Convert.ToInt64(context.Request.Form["application"]);
      long classId = Convert.ToInt64(context.Request.Form["classId"]);
      long objectId = Convert.ToInt64(context.Request.Form["objectId"]);
      long formAssociationId = Convert.ToInt64(context.Request.Form["formAssociationId"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "ViewsV2\\GetFormValues");
      request.AddParameter("eFormAssociationId", formAssociationId);
      request.AddParameter("ClassId",classId);
      request.AddParameter("objectId",objectId);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      var data = new FormData();
      data.ID = response.Parameters.Values["doctypeid"].ToString();
      data.UnityFormID = response.Parameters.Values["uftemplateid"].ToString();
      // Wraps the service's form XML in a formdata/form envelope keyed by the doctype id. For
      // example, doctypeid 12 and xml "<f/>" give "<formdata><form
      // id=\"12\"><f/></form></formdata>". Both values are inserted as they are, without escaping.
      data.XML = string.Format("<formdata><form id=\"{0}\">{1}</form></formdata>", response.Parameters.Values["doctypeid"].ToString(),  response.Parameters.Values["xml"].ToString());

      return data.ToJSON();
    }

    /// <summary>
    /// Asks the service to create and save the form for the given association, class and object.
    /// The JSON result carries no data, so the client learns only whether an error came back.
    /// </summary>
    private string CreateAndAutoSaveAssociatedForm(HttpContext context)
    {
      long appId = Convert.ToInt64(context.Request.Form["application"]);
      long classId = Convert.ToInt64(context.Request.Form["classId"]);
      long objectId = Convert.ToInt64(context.Request.Form["objectId"]);
      long formAssociationId = Convert.ToInt64(context.Request.Form["formAssociationId"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "ViewsV2\\CreateForm");
      request.AddParameter("eformassociationid", formAssociationId);
      request.AddParameter("classid", classId);
      request.AddParameter("objectid", objectId);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      var data = new EmptyResult();

      return data.ToJSON();
    }

    /// <summary>
    /// Looks up display data by key and returns the streamed file's Id as text, plus whether the
    /// client should prompt to save. The download methods later need a key that parses as a Guid.
    /// </summary>
    private string GetActionDisplayDataInformation(HttpContext context)
    {
      string key = context.Request.Form["key"];
      long contentType = Convert.ToInt64(context.Request.Form["contentType"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "ViewsV2\\GetActionDisplayData");
      request.AddParameter("key", key);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      // The "as" cast yields null if the parameter is not a StreamedFile. The Id read below then
      // throws, and that reaches the client as a JSON error.
      var returnedStreamedFile = response.GetStreamedFile("data") as StreamedFile;

      bool promptForSave = Convert.ToBoolean(response.Parameters.Values["promptForSave"].ToString());

      var data = new DisplayDataInformation();
      data.ID = returnedStreamedFile.Id.ToString();
      data.Prompt = promptForSave;

      return data.ToJSON();
    }

    /// <summary>
    /// Form-post variant of the download. It reads key, contentType and fileName from the form and
    /// shares all other logic with DownloadActionDisplayData.
    /// </summary>
    private void DownloadDisplayData(HttpContext context)
    {
      string key = context.Request.Form["key"];
      long contentType = Convert.ToInt64(context.Request.Form["contentType"]);
      string fileName = context.Request.Form["fileName"];
      this._downloadDisplayDataCommon(context, key, contentType, fileName);
    }

    /// <summary>
    /// Query-string variant of the download, so the file can be fetched with a plain GET URL. Both
    /// variants end in _downloadDisplayDataCommon.
    /// </summary>
    private void DownloadActionDisplayData(HttpContext context)
    {
      string key = context.Request.QueryString["key"];
      long contentType = Convert.ToInt64(context.Request.QueryString["contentType"]);
      string fileName = context.Request.QueryString["fileName"];
      this._downloadDisplayDataCommon(context, key, contentType, fileName);
    }

    /// <summary>
    /// Validates the key, chooses a file extension and Content-Type from contentType, adds a
    /// content-disposition header and copies the service's file-transfer stream into the response.
    /// The headers must be set here, before any bytes are copied.
    /// </summary>
    private void _downloadDisplayDataCommon(HttpContext context, string fileKey, long contentType, string fileName)
    {
      Guid fileKeyGuid = new Guid();
      // Defaults used for any contentType the switch below does not list, so the response is sent
      // as text/plain with a .txt name.
      string extension = "txt";
      context.Response.ContentType = "text/plain";
      // Only a key that parses as a Guid is accepted. Otherwise a plain Exception is thrown before
      // any bytes are streamed, and it reaches the client as a JSON error.
      if (!Guid.TryParse(fileKey, out fileKeyGuid))
      {
        throw new Exception("Invalid file key.");
      }

      // A missing or empty name is replaced by a fresh random Guid, so the header always carries a
      // file name.
      if (StringUtils.IsNullOrEmpty(fileName))
      {
        fileName = Guid.NewGuid().ToString();
      }

      switch ((DisplayDataContentType)contentType)
      {
        case DisplayDataContentType.Excel:
          extension = "xls";
          context.Response.ContentType = "application/vnd.ms-excel;";
          break;
        case DisplayDataContentType.OpenXMLWord:
          extension = "docx";
          context.Response.ContentType = "application/msword";
          break;
        case DisplayDataContentType.RichText:
          extension = "rtf";
          context.Response.ContentType = "application/msword";
          break;
        case DisplayDataContentType.HTML:
          extension = "html";
          context.Response.ContentType = "text/html";
          break;
        case DisplayDataContentType.PDF:
          extension = "pdf";
          context.Response.ContentType = "application/pdf";
          break;
      }

      // Uses the filename* form with UTF-8 percent-encoding so non-ASCII names survive. For
      // example, fileName "Q1 report" with PDF gives "inline; filename*=UTF-8''Q1%20report.pdf".
      // "inline" lets the browser display the file rather than force a save.
      context.Response.AddHeader("content-disposition", String.Format("inline; filename*=UTF-8''{0}", Uri.EscapeDataString(String.Format("{0}.{1}", fileName, extension))));

      // Streams the file identified by the parsed Guid from the service client at its configured
      // URL straight into the response. This is why the dispatcher skips writing any JSON body
      // afterwards.
      StreamServerUtility.CopyFileTransferStreamToOutput(context.Response, MeldanixWebBase.Soa.ServiceClient, Meldanix.Services.Client.ServiceClientConfiguration.Instance.Url, fileKeyGuid);
    }

    /// <summary>
    /// Fetches the web actions and tasks for a screen, class and object. It attaches to each action
    /// the views it is hidden in, then returns the list as JSON.
    /// </summary>
    private string GetActions(HttpContext context)
    {
      long screenId = Convert.ToInt64(context.Request.Form["screenId"]);
      long classId = Convert.ToInt64(context.Request.Form["classId"]);
      long objectId = Convert.ToInt64(context.Request.Form["objectId"]);

      var actionRequest = MeldanixWebBase.Soa.CreateRequest("Workview", "ViewsV2\\GetWebActionsAndTasks");
      actionRequest.AddParameter("ScreenId", screenId);
      actionRequest.AddParameter("ClassId", classId);
      actionRequest.AddParameter("objectId", objectId);

      var actionResponse = MeldanixWebBase.Soa.ExecuteRequest(actionRequest);

      HandlePossibleRequestErrors(actionResponse);

      // Both lists are cast with "as", so a missing list is null and the foreach loops below
      // throw. The result is a JSON error rather than an empty action list.
      var actionTable = actionResponse.Parameters.AccessList("actions") as ElementList;
      var hiddenActionTable = actionResponse.Parameters.AccessList("hiddenactions") as ElementList;

      var actionList = new ActionList();

      var actionsHiddenViews = new Dictionary<string, List<string>>();
      // Groups hidden rows by action id as strings. For example, rows (5,10), (5,11) and (7,10)
      // give {"5":["10","11"], "7":["10"]}. Keys are compared as exact strings, so an action whose
      // id text differs in form would get no hidden views.
      foreach (Element hiddenAction in hiddenActionTable)
      {
        string actionId = hiddenAction.GetProperty("actionid").ToString();
        string viewId = hiddenAction.GetProperty("viewid").ToString();

        if (actionsHiddenViews.ContainsKey(actionId))
        {
          actionsHiddenViews[actionId].Add(viewId);
        }
        else
        {
          List<string> views = new List<string>();
          views.Add(viewId);
          actionsHiddenViews.Add(actionId, views);
        }
      }
      foreach (Element action in actionTable)
      {
        var act = new Contracts.Action();
        act.ID = action.GetProperty("id").ToString();
        act.QueueID = action.GetProperty("queueid").ToString();
        act.Name = action.GetProperty("name").ToString();
        act.Description = action.GetProperty("description").ToString();
        act.SmallImageID = action.GetProperty("smallimageid").ToString();
        act.LargeImageID = action.GetProperty("largeimageid").ToString();
        act.CommandText = action.GetProperty("commandtext").ToString();
        act.Type = action.GetProperty("actiontype").ToString();
        act.RequiresSave = Convert.ToBoolean(action.GetProperty("doesnotrequiresave"));
        
        // Only actions with at least one hidden row get entries. The others keep whatever
        // HiddenViews the Action contract starts with.
        if(actionsHiddenViews.ContainsKey(act.ID.ToString()))
        {
          act.HiddenViews.AddRange(actionsHiddenViews[act.ID.ToString()]);
        }

        actionList.Add(act);
      }

      return actionList.ToJSON();
    }

    /// <summary>
    /// Asks the service to check an access right for a class and object (with a parent object) and
    /// returns an empty result. The outcome reaches the client only as success or a JSON error
    /// raised by HandlePossibleRequestErrors.
    /// </summary>
    private string CheckClassRights(HttpContext context)
    {
      long classId = Convert.ToInt64(context.Request.Form["classId"]);
      long objectId = Convert.ToInt64(context.Request.Form["objectId"]);
      long parentObjectId = Convert.ToInt64(context.Request.Form["parentObjectId"]);
      long accessRight = Convert.ToInt64(context.Request.Form["accessRight"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "ViewsV2\\CheckClassRights");
      request.AddParameter("ClassId", classId);
      request.AddParameter("objectId", objectId);
      request.AddParameter("parentObjectId", parentObjectId);
      request.AddParameter("accessRight", accessRight);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      var data = new EmptyResult();

      return data.ToJSON();
    }

    /// <summary>
    /// Copies an object and returns its new object id paired with the class id from the request,
    /// not a class id read from the response.
    /// </summary>
    private string CopyObject(HttpContext context)
    {
      long classId = Convert.ToInt64(context.Request.Form["classId"]);
      long objectId = Convert.ToInt64(context.Request.Form["objectId"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Objects\\CopyObject");
      request.AddParameter("classId", classId);
      request.AddParameter("objectId", objectId);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      // The new id is read from the "objectId" response parameter. A value that is not numeric
      // throws FormatException, which reaches the client as a JSON error.
      long newObjectId = Convert.ToInt64(response.Parameters.Values["objectId"].ToString());

      var simpleObject = new SimpleObject()
      {
        ClassId = classId.ToString(),
        ObjectId = newObjectId.ToString()
      };

      return simpleObject.ToJSON();
    }
    
    /// <summary>
    /// Public entry point for other server code. It creates an object with no context class or
    /// object by passing 0 for both.
    /// </summary>
    public static SimpleObject CreateObject(long classId, Dictionary<string, string> startingValuesDictionary, bool active)
      => CreateObject(classId, startingValuesDictionary, active, 0, 0);
    
    /// <summary>
    /// Reads the class, an optional JSON map of starting values, the activation flag and an
    /// optional context class and object. It passes them to the static CreateObject and returns the
    /// new class and object ids as JSON.
    /// </summary>
    private string CreateObject(HttpContext context)
    {
      long classId = Convert.ToInt64(context.Request.Form["classId"]);
      string startingValue = context.Request.Form["values"];
      // Convert.ToBoolean on a missing field gives false, so an object is created inactive unless
      // Activate is sent as "true".
      bool shouldActivate = Convert.ToBoolean(context.Request.Form["Activate"]);
      long contextClassId = Convert.ToInt64(context.Request.Form["contextClassId"]);
      long contextObjectId = Convert.ToInt64(context.Request.Form["contextObjectId"]);

      Dictionary<string, string> dict = new Dictionary<string, string>();
      ElementList values = new ElementList("AttributeValues");

      // Without a values field the dictionary stays empty and the object is created with no
      // starting values. With one, it must be a JSON object whose keys are dotted attribute
      // addresses and whose values are strings.
      if (StringUtils.IsNotNullOrEmpty(startingValue))
      {
        var serializer = new JavaScriptSerializer();
        dict = serializer.Deserialize<Dictionary<string, string>>(startingValue);
      }

      var o = CreateObject(classId, dict, shouldActivate, contextClassId, contextObjectId);

      return o.ToJSON();
    }

    /// <summary>
    /// Turns each dictionary entry into a Value element (dottedaddress, value) inside an
    /// AttributeValues list. It calls the active or inactive create service and reads the new
    /// object's ID and ClassId from the returned "Object" element.
    /// </summary>
    private static SimpleObject CreateObject(long classId, Dictionary<string, string> startingValuesDictionary, bool activate, long contextClassId, long contextObjectId)
    {
      var values = new ElementList("AttributeValues");

      foreach (var item in startingValuesDictionary)
      {
        var val = new Element("Value");
        val.SetProperty("dottedaddress", item.Key);
        val.SetProperty("value", item.Value);
        values.Add(val);
      }

      // The activate flag selects between two service paths, CreateActiveObject and
      // CreateInactiveObject. All other parameters are identical.
      var request = MeldanixWebBase.Soa.CreateRequest("Workview", activate ? "Canvas\\Objects\\CreateActiveObject" : "Canvas\\Objects\\CreateInactiveObject");
      request.AddParameter("classId", classId);
      request.AddParameter("StartingValues", values);
      request.AddParameter("ContextClassId", contextClassId);
      request.AddParameter("ContextObjectId", contextObjectId);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      // The class id returned to the caller comes from this response element rather than from the
      // classId argument. A missing element makes the property reads below throw.
      var newObject = response.Parameters.AccessElement("Object") as Element;
      long newObjectId = Convert.ToInt64(newObject.GetProperty("ID"));
      long newObjectClassId = Convert.ToInt64(newObject.GetProperty("ClassId"));

      var resultObject = new SimpleObject()
      {
        ClassId = newObjectClassId.ToString(),
        ObjectId = newObjectId.ToString()
      };

      return resultObject;
    }

    /// <summary>
    /// Deletes a document (objDocId, docItemNum) attached to an object. The service reports failure
    /// in a parameter named "error", so that name is passed instead of the default "errorMessage".
    /// </summary>
    private string DeleteDocument(HttpContext context)
    {
      long classId = Convert.ToInt64(context.Request.Form["classId"]);
      long objectId = Convert.ToInt64(context.Request.Form["objectId"]);
      long objDocId = Convert.ToInt64(context.Request.Form["objDocId"]);
      long docItemNum = Convert.ToInt64(context.Request.Form["docItemNum"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "ViewsV2\\DeleteDocument");
      request.AddParameter("classId", classId);
      request.AddParameter("objectId", objectId);
      request.AddParameter("objDocId", objDocId);
      request.AddParameter("docItemNum", docItemNum);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response, "error");

      var data = new EmptyResult();

      return data.ToJSON();
    }

    /// <summary>
    /// Deletes one object by ClassId and Id through the filters service and checks the "error"
    /// parameter. The JSON result carries no data, so success is inferred from the absence of an
    /// error.
    /// </summary>
    private string DeleteObject(HttpContext context)
    {
      long classId = Convert.ToInt64(context.Request.Form["classId"]);
      long objectId = Convert.ToInt64(context.Request.Form["objectId"]);

      Element objectToDelete = new Element();
      objectToDelete.SetProperty("ClassId", classId);
      objectToDelete.SetProperty("Id", objectId);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Filters\\DeleteObject");
      request.AddParameter("Object", objectToDelete);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response, "error");

      ElementList resultList = response.Parameters.AccessList("Results") as ElementList;

      var data = new EmptyResult();

      return data.ToJSON();
    }

    /// <summary>
    /// Like the other service calls, this response is passed through
    /// HandlePossibleRequestErrors. An error that the service returns in its response reaches the
    /// client as a JSON error, and an empty result is returned only on success.
    /// </summary>
    private string DetachRelatedObjects(HttpContext context)
    {
      string objectsJSON = context.Request.Form["Objects"];
      string sourceObjectId = context.Request.Form["SourceObjectID"];
      string sourceClassId = context.Request.Form["SourceClassID"];

      // Turns the client's JSON into PseudoObjectModel instances and then into the ElementList
      // form the service expects.
      var jsonObjects = Meldanix.Common.Core.WorkView.Models.WVModelBase.WVModelBaseList<Meldanix.WorkView.PseudoObjectModel>.DeserializeJSON(objectsJSON);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Filters\\DetachRelatedObjects");
      request.AddParameter("Objects", PseudoObjectModelSerializer.CreateElementList(jsonObjects));
      // The source ids arrive as strings and are converted here. A missing value becomes 0, and a
      // non-numeric one throws FormatException.
      request.AddParameter("SourceObjectID", Convert.ToInt64(sourceObjectId));
      request.AddParameter("SourceClassID", Convert.ToInt64(sourceClassId));

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      var data = new EmptyResult();

      return data.ToJSON();
    }

    /// <summary>
    /// Deletes many objects in one service call. It returns only the objects that failed for one of
    /// four specific reasons, each with the service's message.
    /// </summary>
    private string DeleteMultipleObjects(HttpContext context)
    {
      string objectsJSON = context.Request.Form["Objects"];

      var serializer = new JavaScriptSerializer();
      List<SimpleObject> objects = serializer.Deserialize<List<SimpleObject>>(objectsJSON);

      ElementList objects2Delete = new ElementList("Objects");

      foreach (var obj in objects)
      {
        // Entries whose ObjectId converts to 0 or less are dropped, for example unsaved objects. A
        // non-numeric ObjectId throws FormatException before any request is sent. If every entry
        // is dropped, an empty Objects list is still sent.
        if (Convert.ToInt64(obj.ObjectId) > 0)
        {
          Element objectToDelete = new Element("Object");
          objectToDelete["ClassId"] = obj.ClassId;
          objectToDelete["Id"] = obj.ObjectId;
          objects2Delete.Add(objectToDelete);
        }
      }

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Filters\\DeleteObjects");
      request.AddParameter("Objects", objects2Delete);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response, "error");

      ElementList resultList = response.Parameters.AccessList("Results") as ElementList;

      DeleteObjectResultList failedDeletes = new DeleteObjectResultList();

      // A response without a Results list yields an empty failure list, which reads as every
      // delete succeeding.
      if (resultList != null)
      {
        foreach (Element obj in resultList)
        {
          long deleteResult = Convert.ToInt64(obj["Code"]);

          // ObjectDeleted and ObjectNotDeleted add nothing, and codes outside the listed cases
          // fall through silently. Only the four named failure reasons appear in the result. For
          // example, codes [ObjectDeleted, ObjectNotDeletedInsufficientUserRights] produce one
          // failure entry.
          switch ((DeleteObjectReturnCode)deleteResult)
          {
            case DeleteObjectReturnCode.ObjectDeleted:
              break;
            case DeleteObjectReturnCode.ObjectNotDeleted:
              break;
            case DeleteObjectReturnCode.ObjectNotDeletedObjectNotFound:
            case DeleteObjectReturnCode.ObjectNotDeletedInvalidCodeElement:
            case DeleteObjectReturnCode.ObjectNotDeletedInsufficientUserRights:
            case DeleteObjectReturnCode.ObjectNotDeletedObjectAttachedInContent:
              failedDeletes.Add(new DeleteObjectResult
              {
                ClassId = obj.GetProperty("ClassId").ToString(),
                ObjectId = obj.GetProperty("ObjectId").ToString(),
                Message = obj.GetProperty("Message").ToString(),
              });
              break;
          }
        }
      }

      var data = new DeleteResults();
      data.ObjectsList = failedDeletes;
      return data.ToJSON();

    }

    /// <summary>
    /// Sends the positive-id objects from the client's list and returns the ones the service
    /// reports in ObjectsWithDependents as class and object id pairs. Filtering matches
    /// DeleteMultipleObjects, so both calls see the same objects.
    /// </summary>
    private string GetDependentObjectInfo(HttpContext context)
    {
      string objectsJSON = context.Request.Form["Objects"];

      var serializer = new JavaScriptSerializer();
      List<SimpleObject> objects = serializer.Deserialize<List<SimpleObject>>(objectsJSON);

      ElementList objectList = new ElementList("Objects");

      foreach (var obj in objects)
      {
        if (Convert.ToInt64(obj.ObjectId) > 0)
        {
          Element objectItem = new Element("Object");
          objectItem["ClassId"] = obj.ClassId;
          objectItem["Id"] = obj.ObjectId;
          objectList.Add(objectItem);
        }
      }

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Filters\\GetDependentObjectInformation");
      request.AddParameter("Objects", objectList);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response, "error");

      // The "as" cast gives null when the list is missing, and the loop below then throws. The
      // client gets a JSON error rather than an empty list.
      ElementList resultList = response.Parameters.AccessList("ObjectsWithDependents") as ElementList;

      SimpleObjectList dependentObjects = new SimpleObjectList();

      foreach (Element obj in resultList)
      {
        dependentObjects.Add(new SimpleObject
        {
          ClassId = obj.GetProperty("ClassId").ToString(),
          ObjectId = obj.GetProperty("Id").ToString(),
        });
      }

      return dependentObjects.ToJSON();

    }

    /// <summary>
    /// Loads everything the client needs to display one object, with a view event logged
    /// (logviewevent true). When classId is 0 it first looks the class up from the object id, which
    /// costs an extra service round trip.
    /// </summary>
    private string DisplayObject(HttpContext context)
    {
      var displayObject = new DisplayObject();

      long appId = Convert.ToInt64(context.Request.Form["applicationId"]);
      long classId = Convert.ToInt64(context.Request.Form["classId"]);
      long objectId = Convert.ToInt64(context.Request.Form["objectId"]);
      long screenId = Convert.ToInt64(context.Request.Form["screenId"]);
      long contextType = Convert.ToInt64(context.Request.Form["contextType"]);
      long contextId = Convert.ToInt64(context.Request.Form["contextId"]);

      // If we don't have the class WorkView class ID, we can look it up from the object ID.
      if (classId == 0)
      {
        classId = this.GetClassIdForObject(objectId);
        // ClassId is filled here only when it had to be looked up. It may still be replaced below
        // by a "classid" value from the response.
        displayObject.ClassId = classId.ToString();
      }

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "ViewsV2\\GetIntializationInformation");
      request.AddParameter("screenId", screenId);
      request.AddParameter("classId", classId);
      request.AddParameter("objectId", objectId);
      request.AddParameter("contextType", contextType);
      request.AddParameter("contextId", contextId);
      request.AddParameter("logviewevent", true);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);
      HandlePossibleRequestErrors(response, "error");

      // The request's object id is the default. A response "objectId" parameter (note the
      // different key casing from "classid") replaces it below.
      displayObject.ObjectId = objectId.ToString();
      displayObject.ObjectName = response.Parameters.Values["objectname"].ToString();
      displayObject.ScreenID = response.Parameters.Values["screenid"].ToString();
      displayObject.CreatedDate = response.Parameters.Values["createddate"].ToString();
      // These flags are converted from the raw parameter objects. Text that is not a boolean
      // throws FormatException, which reaches the client as a JSON error.
      displayObject.IsCopyRestricted = Convert.ToBoolean(response.Parameters.Values["iscopyrestricted"]);
      displayObject.UserDefinedNotificationCheck = Convert.ToBoolean(response.Parameters.Values["userdefinednotificationcheck"]);
      displayObject.AllowDirectCreate = Convert.ToBoolean(response.Parameters.Values["allowdirectcreate"]);
      displayObject.DisplayCoordinates = new DisplayCoordinates(response.Parameters.AccessElement("displaycoordinates"));
      displayObject.ClassDisplayName = response.Parameters.Values["classdisplayname"].ToString();
      displayObject.Rights = response.Parameters.Values["rights"].ToString();
      displayObject.ObjectStatus = response.Parameters.Values["objectstatus"].ToString();
      displayObject.ScreenUIFlags = response.Parameters.Values["screenuiflags"].ToString();
      displayObject.IsFavorite = Convert.ToBoolean(response.Parameters.Values["isfavoriteobject"]);
      displayObject.RelatedFoldersExist = Convert.ToBoolean(response.Parameters.Values["relatedfoldersexist"]);
      displayObject.ApplicationID = response.Parameters.Values["appid"].ToString();
      displayObject.CreatedBy = response.Parameters.Values["createdby"].ToString();

      if (response.Parameters.Values.ContainsKey("classid"))
      {
        displayObject.ClassId = response.Parameters.Values["classid"].ToString();
      }
      if (response.Parameters.Values.ContainsKey("objectId"))
      {
        displayObject.ObjectId = response.Parameters.Values["objectId"].ToString();
      }

      return displayObject.ToJSON();
    }

    /// <summary>
    /// Resolves one object from its JSON form. The object is filled in place by the list overload,
    /// and the same instance is returned, now with its ObjectId set where a composite key was
    /// resolved.
    /// </summary>
    private string ResolveObjectId(HttpContext context)
    {
      string jsonObject = context.Request.Form["object"];

      var serializer = new JavaScriptSerializer();
      SimpleObject objectToResolve = serializer.Deserialize<SimpleObject>(jsonObject);

      this.ResolveObjectId(objectToResolve);

      return objectToResolve.ToJSON();
    }
    
    /// <summary>
    /// Resolves a JSON array of objects in place and returns them in a SimpleObjectList, in the
    /// order received.
    /// </summary>
    private string ResolveObjectIds(HttpContext context)
    {
      string jsonObjects = context.Request.Form["objects"];

      var resultObjects = new SimpleObjectList();
      var serializer = new JavaScriptSerializer();
      var objectsToResolve = serializer.Deserialize<List<SimpleObject>>(jsonObjects);
      this.ResolveObjectIds(objectsToResolve);
      resultObjects.AddRange(objectsToResolve);

      return resultObjects.ToJSON();
    }

    /// <summary>
    /// Wraps a single object in a list so that only one resolution routine exists. The object is
    /// updated through the shared reference.
    /// </summary>
    private void ResolveObjectId(SimpleObject objectToResolve)
    {
      var objectsList = new SimpleObjectList();
      objectsList.Add(objectToResolve);
      this.ResolveObjectIds(objectsList);
    }

    /// <summary>
    /// Each object either already has a non-zero ObjectId and is skipped, or has a composite key
    /// and class and is queued. Otherwise an exception stops the whole batch before any request is
    /// sent. Queued keys are resolved or created in one service call, and matching objects receive
    /// the returned ids.
    /// </summary>
    private void ResolveObjectIds(IList<SimpleObject> objectsToResolve)
    {
      var objectsWithoutIds = new List<CompositeKeyModel>();

      foreach (var simpleObject in objectsToResolve)
      {
        long objectId = 0;
        long classId = 0;

        // TryParse leaves 0 for a missing or non-numeric value, so such an id counts as absent and
        // such a class makes the object unresolvable.
        long.TryParse(simpleObject.ObjectId, out objectId);
        long.TryParse(simpleObject.ClassId, out classId);

        // If we have the obect ID, we are good.
        if (objectId != 0)
        {
          continue;
        }
        // Otherwise we'll need to make sure we have everything we need to resolve it.
        else if (!string.IsNullOrEmpty(simpleObject.CompositeKey) && classId != 0)
        {
          var objWithoutId = new CompositeKeyModel
          {
            ClassId = classId,
            ObjectId = objectId,
            CompositeKey = simpleObject.CompositeKey
          };

          objectsWithoutIds.Add(objWithoutId);
        }
        // Otherwise, we'll just throw an exception since we can't do much.
        else
        {
          throw new Exception(Strings.GetString("STR_WV_CANNOT_OPEN_OBJECT_NO_ID"));
        }
      }

      // If we have any objects that need to be resolved, throw request and update the JSON response.
      if (objectsWithoutIds.Any())
      {
        // The service path GetOrCreateExternalObjectIDs suggests keys that are not found may be
        // created. Either way, the ids come back in the compositekeylist parameter.
        var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Objects\\GetOrCreateExternalObjectIDs");
        request.AddParameter("compositekeylist", CompositeKeyModelSerializer.CreateElementList(objectsWithoutIds));
        var response = MeldanixWebBase.Soa.ExecuteRequest(request);

        HandlePossibleRequestErrors(response, "error");

        var responseList = (ElementList)response.Parameters.AccessList("compositekeylist");
        var resolvedObjects = CompositeKeyModelSerializer.CreateFromElementList(responseList);

        foreach (var resolvedObject in resolvedObjects)
        {
          foreach (var simpleObject in objectsToResolve)
          {
            // Matches on class id text and composite key, both case-insensitive. For example, a
            // returned (12, "A-1") sets the id on a client object with ClassId "12" and key "a-1".
            // Every client object with the same pair is updated, and those with no returned match
            // keep ObjectId unchanged.
            if (string.Equals(simpleObject.ClassId, resolvedObject.ClassId.ToString(), StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(simpleObject.CompositeKey, resolvedObject.CompositeKey, StringComparison.InvariantCultureIgnoreCase))
            {
              simpleObject.ObjectId = resolvedObject.ObjectId.ToString();
            }
          }
        }
      }
    }

    /// <summary>
    /// Saves modified attribute values, sent as a JSON map of dotted address to value, onto an
    /// existing object. It can optionally associate the object with another through source and
    /// linked addresses in the same call.
    /// </summary>
    public string SaveObject(HttpContext context)
    {
      long appId = Convert.ToInt64(context.Request.Form["applicationId"]);
      long classId = Convert.ToInt64(context.Request.Form["classId"]);
      long objectId = Convert.ToInt64(context.Request.Form["objectId"]);

      string modifiedData = context.Request.Form["modifiedValues"];
      bool performAssociation = Convert.ToBoolean(context.Request.Form["performAssociation"]);
      long associationClassId = Convert.ToInt64(context.Request.Form["associationClassId"]);
      long associatedObjectId = Convert.ToInt64(context.Request.Form["associatedObjectId"]);
      long sourceAddress = Convert.ToInt64(context.Request.Form["sourceAddress"]);
      long linkedAddress = Convert.ToInt64(context.Request.Form["linkedAddress"]);

      Dictionary<string, string> dict = new Dictionary<string, string>();
      ElementList values = new ElementList("AttributeValues");
      if (StringUtils.IsNotNullOrEmpty(modifiedData))
      {
        var serializer = new JavaScriptSerializer();
        dict = serializer.Deserialize<Dictionary<string, string>>(modifiedData);
        
        foreach (var item in dict)
        {
          var val = new Element("Value");
          // These properties are written as "DottedAddress" and "Value", whereas CreateObject
          // writes "dottedaddress" and "value".
          val.SetProperty("DottedAddress", item.Key);
          val.SetProperty("Value", item.Value);
          values.Add(val);
        }
      }

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Objects\\SaveObject");
      request.AddParameter("classId", classId);
      request.AddParameter("objectId", objectId);      
      request.AddParameter("values", values);
      // The association parameters are added only when performAssociation is true. A missing field
      // converts to false and the plain save is sent.
      if(performAssociation)
      {
        request.AddParameter("performAssociation", true);
        request.AddParameter("associationClassId", associationClassId);
        request.AddParameter("associatedObjectId", associatedObjectId);
        request.AddParameter("sourceAddress", sourceAddress);
        request.AddParameter("linkedAddress", linkedAddress);
      }

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      var data = new EmptyResult();

      return data.ToJSON();
    }

    /// <summary>
    /// Shape of one column override in the JSON that SaveFilterOverrides receives. Member names map
    /// to lowercase JSON keys through DataMember.
    /// </summary>
    [DataContract]
    internal class FilterOverride
    {
      [DataMember( Name = "attributeId")]
      public long attributeId;

      [DataMember( Name = "sort")]
      public short sort = 0;

      [DataMember(Name = "group")]
      public short group = 0;

      [DataMember(Name = "width")]
      public short width = 0;

      [DataMember(Name = "visible")]
      public bool visible = true;

      /// <summary>
      /// DataContractJsonSerializer does not run constructors or field initializers. Without this
      /// hook, an override whose JSON omits "visible" would come out false and hide its column.
      /// sort, group and width default to 0 anyway.
      /// </summary>
      [OnDeserializing]
      private void SetDefaults(StreamingContext context)
      {
        visible = true;
      }
    }

    /// <summary>
    /// Clears the user's saved overrides for a filter in one execution context. The context is
    /// converted to Int16, so a value outside -32768 to 32767 throws OverflowException.
    /// </summary>
    private string DeleteFilterUserOverrides(HttpContext context)
    {
      long filterId = Convert.ToInt64(context.Request.Form["filterId"]);
      short filterExecutionContext = Convert.ToInt16(context.Request.Form["filterExecutionContext"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Client\\DeleteFilterUserOverrides");
      request.AddParameter("FilterID", filterId);
      request.AddParameter("Context", filterExecutionContext);


      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      var data = new EmptyResult();

      return data.ToJSON();
    }

    /// <summary>
    /// Unlike the other methods, the result is the ToString text of the "Count" parameter, returned
    /// as the body without being wrapped in a JSON object.
    /// </summary>
    private string GetFilterCount(HttpContext context)
    {
      long filterId = Convert.ToInt64(context.Request.Form["filterId"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Filters\\GetFilterCount");
      request.AddParameter("FilterID", filterId);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      string count = response.Parameters.AccessList("Count").ToString();

      return count;
    }

    /// <summary>
    /// Reads the application's calendar item element and returns it as a CalendarModel in JSON. A
    /// missing element is cast to null and handed to CreateFromElement.
    /// </summary>
    private string GetCalendarItem(HttpContext context)
    {
      long applicationId = Convert.ToInt64(context.Request.Form["ApplicationId"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Calendars\\GetCalendarItem");
      request.AddParameter("ApplicationId", applicationId);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);


      HandlePossibleRequestErrors(response);

      var calendarItemElement = (Element)response.Parameters.AccessElement("CalendarItem");

      var calendarModel = CalendarModel.CreateFromElement(calendarItemElement);

      return calendarModel.ToJSON();
    }

    /// <summary>
    /// Parses the client's list of column overrides, converts each to an Override element with a
    /// sequence number, sort and group numbers, width and visibility, and saves them all in one
    /// call. The list order becomes the column sequence.
    /// </summary>
    private string SaveFilterOverrides(HttpContext context)
    {
      long filterId = Convert.ToInt64(context.Request.Form["filterId"]);
      short filterExecutionContext = Convert.ToInt16(context.Request.Form["filterExecutionContext"]);
      string overridesJSON = context.Request.Form["overridesJSON"];


      // Convert the incoming overridesJSON (which is a json formatted list of Filter overrides) into a deserialized List<FilterOverride>
      List<FilterOverride> overrideList = new List<FilterOverride>();
      // The string is encoded as UTF-16 (Encoding.Unicode) bytes, one of the encodings
      // DataContractJsonSerializer detects. A missing overridesJSON field makes GetBytes throw
      // ArgumentNullException.
      using (var ms = new MemoryStream(Encoding.Unicode.GetBytes(overridesJSON)))
      {
        var serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(List<FilterOverride>));
        overrideList = (List<FilterOverride>)serializer.ReadObject(ms);
      }

      // Build an element list from the deserialized FilterOverride list
      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Client\\SaveFilterUserOverrides");
      request.AddParameter("FilterID", filterId);
      request.AddParameter("Context", filterExecutionContext);

      // Build the element list of all of the overrides
      ElementList overridesElementList = new ElementList("Overrides");
      // A zero-based position that becomes sequencenum and also scales the sort number. It must be
      // incremented only at the end of each pass.
      long counter = 0;
      foreach (var filterOverride in overrideList)
      {
        Element overrideElement = new Element("Override");
        overrideElement.SetProperty("filterViewAttributeID", filterOverride.attributeId);
        overrideElement.SetProperty("sequencenum", counter);

        long sortNum = 0;
        long groupNum = 0;
        if (filterOverride.sort != 0)
        {
          // Keeps the sign of sort and multiplies by the one-based position. For example, the
          // third override (counter 2) with sort -1 gets sortnum -3, and the first with sort 1
          // gets 1. A sort of 0 stays 0.
          sortNum = ((counter + 1) * filterOverride.sort);
        }
        if (filterOverride.group != 0)
        {
          // Any non-zero group value, whatever its size or sign, is saved as groupnum 1.
          groupNum = 1;
        }
        overrideElement.SetProperty("sortnum", sortNum);
        overrideElement.SetProperty("groupnum", groupNum);

        overrideElement.SetProperty("width", Convert.ToInt64(filterOverride.width));
        // The boolean is stored as 1 or 0 rather than true or false.
        overrideElement.SetProperty("visible", filterOverride.visible ? 1 : 0);
        overridesElementList.Add(overrideElement);
        counter++;
      }

      request.AddParameter("Overrides", overridesElementList);


      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      var data = new EmptyResult();

      return data.ToJSON();
    }

    private string OnObjectClosing(HttpContext context)
    {
      long classId = Convert.ToInt64(context.Request.Form["classId"]);
      long objectId = Convert.ToInt64(context.Request.Form["objectId"]);
      // Calling ToString on the form value throws NullReferenceException when filterGuids is
      // missing, so the client must always send that field.
      string guids = context.Request.Form["filterGuids"].ToString();

      // Position and size values are sent to the CloseObject service together with the filter
      // guids. Missing fields convert to 0.
      long xpos = Convert.ToInt64(context.Request.Form["xpos"]);
      long ypos = Convert.ToInt64(context.Request.Form["ypos"]);
      long width = Convert.ToInt64(context.Request.Form["width"]);
      long height = Convert.ToInt64(context.Request.Form["height"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Objects\\CloseObject");

      request.AddParameter("classId", classId);
      request.AddParameter("objectId", objectId);
      request.AddParameter("filterGuids", guids);
      request.AddParameter("xPos", xpos);
      request.AddParameter("yPos", ypos);
      request.AddParameter("width", width);
      request.AddParameter("height", height);


      var response = MeldanixWebBase.Soa.ExecuteRequest(request);


      HandlePossibleRequestErrors(response);

      var data = new EmptyResult();

      return data.ToJSON();
    }

    /// <summary>
    /// Lists the applications as ApplicationModel JSON. A null or empty model list leaves retVal
    /// empty, so the client still receives a serialized list rather than null.
    /// </summary>
    private string GetApplications(HttpContext context)
    {
      var applicationRequest = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Applications\\GetApplications");
      var applicationsResponse = MeldanixWebBase.Soa.ExecuteRequest(applicationRequest);

      HandlePossibleRequestErrors(applicationsResponse);

      var applicationElementList = (ElementList)applicationsResponse.Parameters.AccessList("Applications");
      WVModelBase.WVModelBaseList<ApplicationModel> retVal = new WVModelBase.WVModelBaseList<ApplicationModel>();
      var models = ApplicationModel.CreateFromElementList(applicationElementList);

      if (models != null && models.Count != 0)
      {
        retVal.AddRange(models);
      }

      return retVal.ToJSON();
    }

    /// <summary>
    /// Requests a license-checked start of the application and reports whether a license was
    /// acquired. The error message depends on whether the concurrent limit was reached, in the same
    /// way as ExecuteUnityScriptsOnApplication.
    /// </summary>
    private string InitializeApplication(HttpContext context)
    {
      long appId = Convert.ToInt64(context.Request.Form["ApplicationID"]);
      
      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Applications\\InitializeApplication");
      request.AddParameter("ApplicationID", appId);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      var appInit = new ApplicationInitData();
      appInit.LicenseAcquired = Convert.ToBoolean(response.Parameters.Values["licenseAcquired"].ToString());
      appInit.MaxLicensesReached = Convert.ToBoolean(response.Parameters.Values["maxLicensesReached"].ToString());
      if (appInit.LicenseAcquired == false)
      {
        if (appInit.MaxLicensesReached)
        {
          appInit.ErrorMessage = Strings.GetString("STR_RC_LOGINFAILURECONCURRENTLICENSE");
        }
        else
        {
          appInit.ErrorMessage = Strings.GetString("STR_RC_NO_WORKVIEW_LICENSES_FOUND");
        }
      }
      else
      {
        appInit.ErrorMessage = "";
      }
      return appInit.ToJSON();
    }

    /// <summary>
    /// Lists the filter bars of an application as FilterBarModel JSON, always as a list even when
    /// the service returns none.
    /// </summary>
    private string GetFilterBars(HttpContext context)
    {
      long appId = Convert.ToInt64(context.Request.Form["ApplicationId"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\FilterBars\\GetFilterBars");
      request.AddParameter("ApplicationID", appId);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      var filterBarElementList = (ElementList)response.Parameters.AccessList("FilterBars");
      WVModelBase.WVModelBaseList<FilterBarModel> retVal = new WVModelBase.WVModelBaseList<FilterBarModel>();
      var models = FilterBarModel.CreateFromElementList(filterBarElementList);

      if (models != null && models.Count != 0)
      {
        retVal.AddRange(models);
      }

      return retVal.ToJSON();
    }

    /// <summary>
    /// Lists the items of one filter bar as FilterBarItemModel JSON, always as a list even when the
    /// service returns none.
    /// </summary>
    private string GetFilterBarItems(HttpContext context)
    {
      long filterbarId = Convert.ToInt64(context.Request.Form["FilterBarId"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\FilterBars\\GetFilterBarItems");
      request.AddParameter("FilterBarId", filterbarId);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      var filterBarItemElementList = (ElementList)response.Parameters.AccessList("FilterBarItems");
      WVModelBase.WVModelBaseList<FilterBarItemModel> retVal = new WVModelBase.WVModelBaseList<FilterBarItemModel>();
      var models = FilterBarItemModel.CreateFromElementList(filterBarItemElementList);

      if (models != null && models.Count != 0)
      {
        retVal.AddRange(models);
      }

      return retVal.ToJSON();
    }

    /// <summary>
    /// Sends one GetFilterBarItemsWithCounts request per comma-separated filter bar id as a single
    /// request list. Each response is matched back to its bar through the request Guid. A failure
    /// is recorded on that bar's entry instead of failing the whole call.
    /// </summary>
    private string GetAllFilterBarItemsWithCounts(HttpContext context)
    {
      // A missing FilterBarIdList field throws NullReferenceException. Input like "1,,2" yields an
      // empty id that is still sent as its own request.
      string[] filterBarIds = context.Request.Form["FilterBarIdList"].Split(',');
      string filterCount = context.Request.Form["FilterCount"];
      string dependentClassId = context.Request.Form["DependentClassId"];

      Dictionary<Guid, string> filterBarIdJobMap = new Dictionary<Guid, string>();

      IRequestList requestList = MeldanixWebBase.Soa.CreateRequestList();

      foreach (string filterBarId in filterBarIds)
      {
        var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\FilterBars\\GetFilterBarItemsWithCounts");

        request.AddParameter("FilterBarId", filterBarId);
        request.AddParameter("FilterCount", filterCount);
        // DependentClassId is omitted only when the field is absent. An empty string is still sent
        // to the service.
        if (dependentClassId != null)
        {
          request.AddParameter("DependentClassId", dependentClassId);
        }

        requestList.Add(request);
        // Each request's Guid is the only link back to its bar id, so repeated bar ids each get
        // their own request and their own entry.
        filterBarIdJobMap.Add(request.Guid, filterBarId);
      }

      var responseList = MeldanixWebBase.Soa.ExecuteRequestList(requestList);

      var filterBarItemDataList = new FilterBarItemDataList();

      foreach (IResponse response in responseList)
      {
        var data = new FilterBarItemData();
        // Requires every response to carry the Guid of a request it answers, or the dictionary
        // lookup throws.
        data.Id = filterBarIdJobMap[response.Guid];
        filterBarItemDataList.Add(data);

        // Only response.Error is checked here. An "errorMessage" parameter is not looked for,
        // unlike calls that go through HandlePossibleRequestErrors.
        if (response.Error != null)
        {
          data.Error = response.Error.Message;
        }
        else
        {
          var filterBarItemElementList = (ElementList)response.Parameters.AccessList("FilterBarItems");
          var models = FilterBarItemModel.CreateFromElementList(filterBarItemElementList);
          data.FilterBarItems = models;
        }
      }

      return filterBarItemDataList.ToJSON();
    }

    /// <summary>
    /// Lists the classes that allow direct creation in an application as ClassModel JSON, always as
    /// a list.
    /// </summary>
    private string GetDirectCreationClasses(HttpContext context)
    {
      long appId = Convert.ToInt64(context.Request.Form["ApplicationId"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Applications\\GetDirectCreationClasses");
      request.AddParameter("ApplicationId", appId);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      var classElementList = (ElementList)response.Parameters.AccessList("Classes");
      WVModelBase.WVModelBaseList<ClassModel> retVal = new WVModelBase.WVModelBaseList<ClassModel>();
      var models = ClassModel.CreateFromElementList(classElementList);

      if (models != null && models.Count != 0)
      {
        retVal.AddRange(models);
      }

      return retVal.ToJSON();
    }
    
    /// <summary>
    /// Returns the ids of the folders linked to an object as one comma-separated string, plus the
    /// default folder id.
    /// </summary>
    private string GetOnBaseFolders(HttpContext context)
    {
      long classId = Convert.ToInt64(context.Request.Form["classId"]);
      long objectId = Convert.ToInt64(context.Request.Form["objectId"]);

      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "Canvas\\Objects\\GetOnBaseFolders");
      request.AddParameter("classId", classId);
      request.AddParameter("objectId", objectId);

      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      ElementList folder = (ElementList)response.Parameters.AccessList("Folders");

      string folderIds = string.Empty;

      // Builds "id," for each folder and trims the trailing comma. For example, ids 4 and 9 give
      // "4,9". A missing folder list leaves the string empty.
      if (folder != null)
      {
        foreach (Element folderItem in folder)
        {
          folderIds += string.Format("{0},", folderItem.GetProperty("ID"));
        }
        folderIds = folderIds.TrimEnd(',');
      }

      var data = new OnBaseFoldersResult();
      data.FolderList = folderIds;
      // Convert.ToInt64 on a missing parameter object gives 0, so 0 stands for no default folder.
      data.DefaultFolderId = Convert.ToInt64(response.Parameters.Values["DefaultFolderId"]);


      return data.ToJSON();
    }


    /// <summary>
    /// Returns the strings that WVControllerStrings builds when constructed. No service call is
    /// made.
    /// </summary>
    private string GetWorkViewControllerLocalizedStrings(HttpContext context)
    {
      var data = new WVControllerStrings();
      return data.ToJSON();
    }

    /// <summary>
    ///  Private helper funcion to throw an exception in case throws error or has some unexpected result. Usually
    ///  when the web services call fail in the server side a handled javascript exception is thrown.
    /// </summary>
    /// <param name="response">Response from the SOAPIs.</param>
    /// <param name="errorParameter">Error parameter to look for in the response parameters.</param>
    private static void HandlePossibleRequestErrors(IResponse response, string errorParameter = "errorMessage")
    {
      // From SOAP server.
      if (response.Error != null)
      {
        // Throws a plain Exception, not a ServiceException, so the dispatcher's general catch
        // handles it. The message reaches the client in ErrorObject.Error with status 200.
        throw new Exception(response.Error.Message);
      }

      // Custom unhandled exception/error.
      if (response.Parameters.Values.ContainsKey(errorParameter))
      {
        // Only the presence of the key is checked. A parameter named errorParameter is treated as
        // a failure even if its value is empty. Callers choose the name because different services
        // report errors under "errorMessage" or "error".
        throw new Exception(response.Parameters.Values[errorParameter].ToString());
      }
    }

    /// <summary>
    /// Looks up an object's class id from its object id alone. DisplayObject uses it when the
    /// client sends classId 0, and a missing ClassId parameter converts to 0.
    /// </summary>
    private long GetClassIdForObject(long objectId)
    {
      var request = MeldanixWebBase.Soa.CreateRequest("Workview", "ViewsV2\\GetClassIdForObject");
      request.AddParameter("ObjectId", objectId);
      var response = MeldanixWebBase.Soa.ExecuteRequest(request);

      HandlePossibleRequestErrors(response);

      return Convert.ToInt64(response.Parameters.Values["ClassId"]);
    }

    /// <summary>
    /// Element serializer that maps AttributeValue.DottedAddress and Value to the lowercase
    /// property names "dottedaddress" and "value", the same names CreateObject writes by hand.
    /// </summary>
    private static readonly ElementSerializer<AttributeValue> _attributeValueSerializer = ElementSerializerFactory.BuildSerializer<AttributeValue>()
      .AddProperty(nameof(AttributeValue.DottedAddress)).RenameTo("dottedaddress")
      .AddProperty(nameof(AttributeValue.Value)).RenameTo("value")
      .CreateSerializer();
      
  }
}
