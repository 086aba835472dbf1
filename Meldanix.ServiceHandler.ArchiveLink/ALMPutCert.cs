/*
 * Makes sure the certificate address book file named by the pbaLocation setting exists, and
 * creates it through the SSF library with the pbaPassword setting when it is missing. It then
 * stores the certificate posted in the request. The address-book check runs before any request
 * parameter is read, so a missing location, a missing password or a failed creation ends the call
 * with an exception and nothing is stored. On success the response carries an OK ArchiveLink
 * status.
 */
namespace Meldanix.ServiceHandler.ArchiveLink
{
   using System;
   using System.IO;

   using Meldanix.Core;
   using Meldanix.Services;
   using Meldanix.SAPIntegration.Common.Data;
   using Meldanix.Types;

   public class ALMPutCert
   {
      public static void Execute( Request request, Response response )
      {
         // check if an address book exists
         // if not, create it

         SAPConfigInfo info = DataAccess.ConfigInfo;

         if ( info["pbaLocation"] != null )
         {
            string location = info["pbaLocation"];

            // An existing file is left as it is; the password is read and checked only when the
            // file has to be created.
            if ( !File.Exists(location) )
            {
               // we need to create it

               string password = info["pbaPassword"];

               if ( password == null )
               {
                  throw new System.Exception("No password has been configured for certificates");
               }

               MeldanixArchiveLinkSSFLib.SSFOperationClass operation =
                  new MeldanixArchiveLinkSSFLib.SSFOperationClass();
               operation.ProfileName = location;
               operation.ProfilePassword = password;
               operation.Action = MeldanixArchiveLinkSSFLib.SSFAction.SSF_UPDATE_SAVE_PSE;

               // Any result other than SSF_OK counts as a failed creation, not only an exception.
               if ( operation.Execute() != MeldanixArchiveLinkSSFLib.SSFResultCode.SSF_OK )
               {
                  throw new System.Exception("Unable to create address book for certificates");
               }
            }

         }
         else
         {
            throw new System.Exception("Certificate Address Book location not configured. This must be configured before the content server will start");
         }

         // Get all the required request parameters
         System.Collections.Hashtable parameters = request.Parameters.Values;

         string authId = (string)parameters["authId"];
         string pVersion = (string)parameters["pVersion"];
         string repository = (string)parameters["contRep"];
         // The whole body of the multipart form is taken as the certificate bytes, and the authId,
         // pVersion and contRep values are stored with it.
         byte[] body = (byte[])((MultipartForm)parameters["form"]).Body;

         // Create new certificate info for the specified SAP system.
         ArchiveLinkCertificateInfo info2 = new ArchiveLinkCertificateInfo();
         info2.SAPAuthID = authId;
         info2.Repository = repository;
         info2.Version = pVersion;
         info2.CertificateData = body;

         // Store the certificate.
         ALCertificateUtil.StoreCertificate(info2);

         // Return the archive link status
         response.Parameters.Add(new Parameter("status", ArchiveLinkStatus.OK));

      }
   }
}
