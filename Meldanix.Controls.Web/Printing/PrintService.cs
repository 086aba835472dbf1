/*
 * Builds print setup data for a web page from its query string. Initialize reads document, folder,
 * revision, file-type and workflow keys and sends them in one service request. It then turns the
 * response into a PrintData, adding the page range and dialog flag read again from the same query
 * string. A response flagged as an error yields null.
 */
using Meldanix.Applications.Web;
using Meldanix.Common.Core.Printing;
using Meldanix.Types;
using System.Web;


namespace Meldanix.Controls.Web.Printing
{
  public class PrintService
  {
    private MeldanixWebUtility.SoaAccessor SOA { get; }
    private HttpRequest Request { get; }


    public PrintService(MeldanixWebUtility.SoaAccessor soa, HttpRequest request)
    {
      this.SOA = soa;
      this.Request = request;
    }

    public PrintData Initialize() => InitializePrint();


    #region Private methods


    private PrintData InitializePrint()
    {
      var docIDs = Request.QueryString["docIDs"];
      var folderIDs = Request.QueryString["folderIDs"];
      string workflowUiKey = Request.QueryString["workflowUserInterfaceKey"];
      long revisionID = Utilities.GetLongValueOrDefault(Request.QueryString["revisionID"]);
      long fileTypeID = Utilities.GetLongValueOrDefault(Request.QueryString["fileTypeID"]);

      var request = SOA.CreateRequest("ONBASE\\CONTROLS", "PrintApi\\InitializePrint");
      request.AddParameter("docIDs", docIDs);
      request.AddParameter("folderIDs", folderIDs);
      request.AddParameter("revisionID", revisionID);
      request.AddParameter("fileTypeID", fileTypeID);

      // The workflow key is sent only when it is in the query string, while document and folder
      // IDs are added even when absent.
      if (workflowUiKey != null)
      {
        request.AddParameter("workflowUserInterfaceKey", workflowUiKey);
      }

      var response = SOA.ExecuteRequest(request);

      // Revision, file type and workflow key are passed on so the result carries the same values
      // that were sent.
      return ProcessInitializePrint(response, revisionID, fileTypeID, workflowUiKey);
    }

    private PrintData ProcessInitializePrint(Public.IResponse response, long revisionID, long fileTypeID, string workflowUserInterfaceKey)
    {
      PrintData printData = null;

      // The mere presence of the ErrorInitializing key marks failure, whatever its value, and
      // leads to a null result that callers of Initialize must handle.
      if (!response.Parameters.Values.ContainsKey("ErrorInitializing"))
      {
        printData = new PrintData
        {
          InitializePrintResponse = InitializePrintResponse.Deserialize(response.Parameters.AccessElement("PrintOptions") as Element),
          RevisionID = revisionID,
          FileTypeID = fileTypeID,
          WorkflowUserInterfaceKey = workflowUserInterfaceKey,

          CurrentPage = Utilities.GetLongValueOrDefault(Request.QueryString["currentPage"]),
          LastPage = Utilities.GetLongValueOrDefault(Request.QueryString["lastPage"]),
          PrintAsDialog = Utilities.GetBoolValueOrDefault(Request.QueryString["printAsDialog"])
        };
      }

      return printData;
    }
  }

  #endregion
}
