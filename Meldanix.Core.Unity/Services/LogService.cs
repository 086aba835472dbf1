/*
 * Adds document log entries and reads a document's transaction history through the "Log" service.
 * CreateDocumentLogEntry resolves the document from the request model and passes it with the
 * message to LoggingModule. GetHistory looks up the document by "id" and applies the optional
 * "opt" filters to a history search. It then returns each entry as a "HistoryItem" element.
 */
using System;
using Meldanix.Core.Audit;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Core.Unity.Modules;
using Meldanix.Unity;

namespace Meldanix.Core.Unity.Services
{
  [Meldanix.Services.ServiceClass(typeof(UnityProvider), "Log")]
  class LogService : Meldanix.Services.ServiceClassBase
  {
    /// <summary>
    /// A new model is built on each call from the current request and response, so no state is
    /// shared between calls.
    /// </summary>
    private LoggingServiceModel getServiceModelInstance()
    {
      return new LoggingServiceModel(this, this.SoaRequest, this.SoaResponse);
    }

    [Meldanix.Services.ServiceMethod("CreateDocumentLogEntry")]
    [Meldanix.Services.ServiceParameter("DocumentID", true)]
    [Meldanix.Services.ServiceParameter("LogMessage", true)]
    [Meldanix.Services.ServiceParameter("Log", true, Meldanix.Services.ServiceParameterDirection.Out)]
    private void createDocumentLogEntry()
    {
      ServiceUtility.RequireSession(Session);
      LoggingServiceModel model = getServiceModelInstance();
      LoggingModule module = new LoggingModule(Session);
      // GetDocument runs before CreateLog, so the log is written against the document named by
      // DocumentID.
      LogTransactionItem.UnityScriptDocumentLog log = module.CreateLog(ServiceUtility.GetDocument(Session, model.DocumentID), model.LogMessage);
      model.AddToResponse("Log", log);
    }

    [Meldanix.Services.ServiceMethod("GetHistory")]
    [Meldanix.Services.ServiceParameter("id", true)]
    [Meldanix.Services.ServiceParameter("opt", false)]
    [Meldanix.Services.ServiceParameter("Log", true, Meldanix.Services.ServiceParameterDirection.Out)]
    private void getHistory()
    {
      ServiceUtility.RequireSession(Session);
      // The "id" value must convert to a number, or Convert.ToInt64 throws before any lookup
      // happens.
      long docId = Convert.ToInt64(this.SoaRequest["id"]);
      Meldanix.Types.Element opt = GetRequestElement("opt");
      Document d = ServiceUtility.GetDocument(Session, docId);
      if (null == d)
        throw new ArgumentException("Document transaction history unavailable.");

      TransactionLogHistorySearch siSearch = new TransactionLogHistorySearch(Session);
      TransactionLogHistorySearchDetail searchDetail = new TransactionLogHistorySearchDetail(d);
      // Each filter is set only if its property is present. For example, an opt holding only "uID"
      // limits by user and leaves both dates unset.
      if (null != opt)
      {
        if (null != opt.GetProperty("frDt"))
          searchDetail.FromDate = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(opt.GetProperty("frDt")));
        if (null != opt.GetProperty("toDt"))
          searchDetail.ToDate = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(opt.GetProperty("toDt")));
        if (null != opt.GetProperty("uID"))
          searchDetail.UserId = Convert.ToInt64(opt.GetProperty("uID"));
      }

      // The using block disposes the results only after every entry has been copied into the list.
      using (TransactionLogHistoryResults results = siSearch.Execute(searchDetail))
      {
        Meldanix.Types.ElementList elementList = new Meldanix.Types.ElementList("Log");
        foreach (TransactionLogHistoryEntry entry in results)
        {
          Meldanix.Types.Element element = new Meldanix.Types.Element("HistoryItem");
          element.Properties.Add("id", entry.ItemNum);
          // The log date is turned back into epoch time, the same form the "frDt" and "toDt"
          // filters take as input.
          element.Properties.Add("dt", Meldanix.BelviZaEmptyTime.ToEpochTime(entry.LogDate));
          element.Properties.Add("uID", entry.UserID);
          element.Properties.Add("msg", entry.Message);
          // The action text is localized with the calling thread's culture, so the same entry can
          // read differently for different callers.
          element.Properties.Add("act", Localization.Strings.GetString(entry.ActionStringConstant, System.Threading.Thread.CurrentThread.CurrentCulture));
          elementList.Add(element);
        }
        // The response is written under the declared out parameter name "Log".
        SoaResponse.AddParameter("Log", elementList);
      }
    }
  }
}
