using System;
using System.Collections;
using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.SAPIntegration.Common.Data;


namespace Meldanix.ServiceHandler.ArchiveLink
{
  /// <summary>
  /// Summary description for ArchivelinkDocumentStorageServices.
  /// Service to handle SAP Barcode requests
  /// </summary>
  public class ArchiveLinkDocumentStorageServices  
  {
        #region IS: 04.10.2005 - Added Method -> 'StoreDocumentWithBAPI(Request request, Response response)'
        //IS - Method to directly send a barcode to the SAP system.
        public static void StoreDocumentWithBAPI(Request request, Response response)
        {
            try
            {
                Hashtable parmVals = request.Parameters.Values;
                //AJ - Convert parameters to proper types
                long docId = Convert.ToInt64(parmVals["docId"]);
                string barcode = (string) parmVals["barcode"];

                // The returned value, not the incoming docId, is sent back as the docId parameter.
                string retval = ALMBapiRegister.SendBarcodeImmediate(docId, barcode);
                response.Parameters.Add(new Parameter("status", ArchiveLinkStatus.AL_SUCCESS));
                response.Parameters.Add(new Parameter("docId", retval));
            }
            catch (Exception)
            {
                // Rethrows unchanged, keeping the original stack trace.
                throw;
            }
        }
        #endregion
    }
}
