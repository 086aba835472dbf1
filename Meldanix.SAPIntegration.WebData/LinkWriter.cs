/*
 * Records an archive link in SAP through a web service and reports failure through a string
 * instead of an exception. CreateLink points a generated client at the inherited _webProxy address
 * with ":Sender_SOAP_ArchiveInsert" appended, sends the repository, archive GUID, date, document
 * type and business object, then disposes of the client. A nested certificate policy accepts only
 * certificates that report problem code 0.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Meldanix.SAPIntegration.WebData
{
  using Meldanix.SAP.LinkReference;
  using Meldanix.SAPIntegration.Common.Data;

  internal class LinkWriter : BaseDataServiceObjectForXI, ILinkWriter
  {
    #region constructor
    public LinkWriter(SAPDestination destination)
      : base(destination)
    {
    }
    #endregion

    #region ILinkWriter Members

    /// <summary>
    /// exception is set to "" after a successful call. Any exception thrown while creating,
    /// configuring or calling the client is swallowed and replaced by a message naming
    /// businessObjectID.
    /// </summary>
    public void CreateLink(string archive_date,
        string sapDocumentType,
        string archiv_GUID,
        string repositoryName,
        string businessObjectID,
        string businessObjectType,
        out string exception, string descr = "")
    {
        MI_ArchivConnectionInsert_osService archCon = null;

        try
        {
            archCon = new MI_ArchivConnectionInsert_osService();

            WebProxy tempProxy = _webProxy;

            WebProxy famProxy =
                new WebProxy(tempProxy.Address.OriginalString + ":Sender_SOAP_ArchiveInsert",
                      false, null, tempProxy.Credentials);
            archCon.Credentials = tempProxy.Credentials;
            archCon.Url = tempProxy.Address.OriginalString + ":Sender_SOAP_ArchiveInsert";

          // The argument order differs from CreateLink's own: repository, GUID, date, then
          // document type, four blank fields, and finally the business object ID and type.
          archCon.MI_ArchivConnectionInsert_os(repositoryName,
              archiv_GUID,
              archive_date,
              sapDocumentType,
              "",
              "",
              "",
              "",
              businessObjectID,
              businessObjectType);
          exception = "";
        }
        catch
        {
          exception = "Generate complete link failed for Business Object Id: " + businessObjectID;
        }
        finally
        {
          // Runs on both the success and failure paths, so the client is disposed whether or not
          // the call threw.
          if (archCon != null)
          {
            archCon.Dispose();
            archCon = null;
          }
        }
    }

    #endregion

    internal class AcceptAllCertificatePolicy : ICertificatePolicy
    {
      public AcceptAllCertificatePolicy()
      {
      }

      /// <summary>
      /// A certificate passes only when certProb is 0. Any nonzero problem code rejects it.
      /// </summary>
      public bool CheckValidationResult(ServicePoint sPoint, X509Certificate cert, WebRequest wRequest, int certProb)
      {
        return certProb == 0;
      }
    }
  }
}
