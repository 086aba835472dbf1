using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;

using Meldanix.SAP.ArchiveReference;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.SAPIntegration.WebData
{
  /// <summary>
  /// Starts an SAP workflow item for an archived document through the XI service
  /// MI_ArchiveProcess_os, the web counterpart of Data.SAPWorkFlowWriter (ARCHIV_PROCESS_RFCINPUT).
  /// </summary>
  internal class SAPWorkFlowWriter : BaseDataServiceObjectForXI, IWorkItemWriter
  {
    public SAPWorkFlowWriter(SAPDestination destination)
      : base(destination)
    {
    }

    /// <summary>
    /// As in the RFC writer, errors are not caught, and a message text from SAP means the call
    /// failed and is thrown.
    /// </summary>
    public void CreateWorkItem(string arRepository, string arcDocID, string objectID, string sapDocType, string late, NameValueCollection container)
    {
      // Each key in the collection becomes one NAME/WERT row.
      List<OARFCDATA> data = new List<OARFCDATA>();
      foreach (string key in container)
      {
        OARFCDATA row = new OARFCDATA();
        row.NAME = key;
        row.WERT = container[key];
        data.Add(row);
      }
      OARFCDATA[] documentData = data.ToArray();

      OARFCIN entry = new OARFCIN();
      entry.AR_OBJECT = sapDocType;
      entry.ARC_DOC_ID = arcDocID;
      entry.ARCHIV_ID = arRepository;
      // The object ID is sent in the DOC_TYPE field of the entry structure, as the RFC writer does.
      entry.DOC_TYPE = objectID;
      entry.BARCODE = "";
      entry.LATE = late;

      string messageString;
      string okCode;
      using (MI_ArchiveProcess_osService service = new MI_ArchiveProcess_osService())
      {
        WebProxy tempProxy = _webProxy;
        service.Credentials = tempProxy.Credentials;
        service.Url = tempProxy.Address.OriginalString + ":Sender_SOAP_ArchiveProcess";
        messageString = service.MI_ArchiveProcess_os(entry, ref documentData, out okCode);
      }

      if (!string.IsNullOrEmpty(messageString))
      {
        throw new Exception(messageString);
      }
    }
  }
}
