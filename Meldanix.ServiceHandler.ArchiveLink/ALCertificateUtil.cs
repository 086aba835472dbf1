/*
 * Handles ArchiveLink certificates: it saves uploaded certificate bytes to a numbered file and a
 * database record, and drives an SSF operation object to load, remove or check certificates
 * against a profile address book, and to create or delete that book. Every SSF call reads
 * pbaLocation and pbaPassword from DataAccess.ConfigInfo and refuses to run if either is null. It
 * then sets an Action plus the profile name and password, calls Execute, and treats any result
 * other than SSF_OK as failure. StoreCertificate leaves a new certificate saved but not active;
 * Activate, ReActivate and RemoveCertificate then change the address book, and Validate checks a
 * message against an authId.
 */
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common.Data;
using System;
using System.Configuration;
using System.IO;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.ServiceHandler.ArchiveLink
{
    /// <summary>
    /// Every member is static, and each call builds its own DataAccess and SSF operation object, so
    /// calls share nothing but configuration.
    /// </summary>
    public class ALCertificateUtil
    {
        /// <summary>
        /// Draws the next value from the "certificateFile" key sequence; the format string places
        /// only the key, so a key of 42 gives "42.cert" with no directory, and StoreCertificate
        /// prepends certificatePath itself.
        /// </summary>
        private static string generateFileName()
        {
            string certificatePath = DataAccess.ConfigInfo["certificatePath"];
            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            long certID = da.GenerateKey("certificateFile");
            return string.Format(@"{1}.cert", certificatePath, certID);
        }

        private static void copyCertificateToDisk(string filePath, byte[] data)
        {
            // FileMode.CreateNew throws an IOException if the file already exists, so an existing
            // certificate file is never overwritten; FileShare.None keeps other handles out while
            // the bytes are written.
            using (FileStream cert = new FileStream(filePath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                using (BinaryWriter bin = new BinaryWriter(cert))
                {
                    // BinaryWriter.Write(byte[]) writes the bytes alone with no length prefix, so
                    // the file holds exactly the certificate data.
                    bin.Write(data);
                }
            }
        }

        /// <summary>
        /// Order matters: the file is written before any database work, so a failure there throws
        /// before an authid or record is created. A certificate that CertificateExists already
        /// knows is still stored, but with status duplicate instead of saved_not_activate. info is
        /// changed in place: AuthID, CertStatus and Filename are set just before
        /// da.StoreCertificate saves it.
        /// </summary>
        public static void StoreCertificate(ArchiveLinkCertificateInfo info)
        {
            // generate certificate filename
            string fileName = generateFileName();
            // copy certificate to disk
            copyCertificateToDisk(string.Format(@"{0}\{1}", DataAccess.ConfigInfo["certificatePath"], fileName),  info.CertificateData);
            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            var certStatus = ArchiveLinkAbstractCertificateInfo.Status.saved_not_activate;
            if (da.CertificateExists(info))
            {
                certStatus = ArchiveLinkAbstractCertificateInfo.Status.duplicate;
            }
            // generate authid
            long authID = da.GenerateKey("authid");
            // set authid in info
            info.AuthID = authID;
            info.CertStatus = certStatus;
            // The record keeps the bare name; the full path is certificatePath, a backslash, then
            // this name, as built above.
            info.Filename = fileName;
            // store certificate data
            da.StoreCertificate(info);
        }

        /// <summary>Load the certificate into the Integrated Security Service</summary>
        public static void Activate(ArchiveLinkCertificateInfo info)
        {
            string pbaLocation = DataAccess.ConfigInfo["pbaLocation"];
            string pbaPassword = DataAccess.ConfigInfo["pbaPassword"];

            if (pbaLocation == null || pbaPassword == null)
            {
                throw new Exception("Certificate store not configured properly.  Location or password are missing");
            }

            info.CertStatus = ArchiveLinkAbstractCertificateInfo.Status.active;

            MeldanixArchiveLinkSSFLib.SSFOperationClass sslOclass = new MeldanixArchiveLinkSSFLib.SSFOperationClass();
            sslOclass.Action = MeldanixArchiveLinkSSFLib.SSFAction.SSF_REQUEST_LOAD_CERTIFICATE;
            sslOclass.CertData = info.CertificateData;

            sslOclass.ProfileName = pbaLocation;
            sslOclass.ProfilePassword = pbaPassword;

            // Execute loads info.CertificateData into the profile at pbaLocation, and this result
            // alone decides whether the status becomes taken_over or failed_to_takeover.
            MeldanixArchiveLinkSSFLib.SSFResultCode result_code = sslOclass.Execute();
            if (result_code != MeldanixArchiveLinkSSFLib.SSFResultCode.SSF_OK)
            {
                info.CertStatus = ArchiveLinkAbstractCertificateInfo.Status.failed_to_takeover;
            }
            else
            {
                info.CertStatus = ArchiveLinkAbstractCertificateInfo.Status.taken_over;
            }

            // now, really update the info.
            DataAccess da = new DataAccess(
                System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
            // The status is saved before the exception below is thrown, so a failed load still
            // leaves failed_to_takeover in the database.
            da.Update(info.DataObject);

            // throw exception if Load failed
            if (result_code != MeldanixArchiveLinkSSFLib.SSFResultCode.SSF_OK)
            {
                throw new Exception(string.Format("An error occurred when activating certificate. [{0}]", result_code));
            }
        }

        /// <summary>Remove and then reload the certificate into the Integrated Security Service</summary>
        public static void ReActivate(ArchiveLinkCertificateInfo info)
        {
            // If removal throws, Activate is never reached and the stored status is unchanged; if
            // removal succeeds but loading fails, the certificate is out of the address book with
            // status failed_to_takeover.
            RemoveCertificate(info);
            Activate(info);
        }

        /// <summary>Remove the certificate from the Integrated Security Service</summary>
        public static void RemoveCertificate(ArchiveLinkCertificateInfo info)
        {
            string pbaLocation = DataAccess.ConfigInfo["pbaLocation"];
            string pbaPassword = DataAccess.ConfigInfo["pbaPassword"];

            if (pbaLocation == null || pbaPassword == null)
            {
                throw new Exception("Certificate store not configured properly.  Location or password are missing");
            }

            MeldanixArchiveLinkSSFLib.SSFOperationClass sslOclass = new MeldanixArchiveLinkSSFLib.SSFOperationClass();
            sslOclass.Action = MeldanixArchiveLinkSSFLib.SSFAction.SSF_REQUEST_REMOVE_CERTIFICATE;
            sslOclass.CertData = info.CertificateData;         // This is required, can probably be optimised away, since the information is contained in authId below
            // Uses SAPAuthID, not the AuthID generated in StoreCertificate.
            sslOclass.AuthId = info.SAPAuthID;

            sslOclass.ProfileName = pbaLocation;
            sslOclass.ProfilePassword = pbaPassword;

            MeldanixArchiveLinkSSFLib.SSFResultCode result_code = sslOclass.Execute();

            // Unlike Activate, a failure here changes no stored status; it only throws.
            if (result_code != MeldanixArchiveLinkSSFLib.SSFResultCode.SSF_OK)
            {
                throw new Exception(string.Format("An error occurred when removing certificate from the addess book. [{0}]", result_code));
            }
        }

        /// <summary>
        /// Creates the address book at pbaLocation with pbaPassword; nothing is written to the
        /// database, and the result code is logged before a non-OK code becomes an exception.
        /// </summary>
        public static void CreatePAB()
        {
            string pbaLocation = DataAccess.ConfigInfo["pbaLocation"];
            string pbaPassword = DataAccess.ConfigInfo["pbaPassword"];
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Creating PAB");
            if (pbaLocation == null || pbaPassword == null)
            {
                throw new Exception("Certificate store not configured properly.  Location or password are missing");
            }

            MeldanixArchiveLinkSSFLib.SSFOperationClass sslOclass = new MeldanixArchiveLinkSSFLib.SSFOperationClass();
            sslOclass.Action = MeldanixArchiveLinkSSFLib.SSFAction.SSF_REQUEST_CREATE_PAB;

            sslOclass.ProfileName = pbaLocation;
            sslOclass.ProfilePassword = pbaPassword;

            MeldanixArchiveLinkSSFLib.SSFResultCode result_code = sslOclass.Execute();
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, string.Format("Profile creation returned: [{0}]", result_code));
            if (result_code != MeldanixArchiveLinkSSFLib.SSFResultCode.SSF_OK)
            {
                throw new Exception(string.Format("An error occurred when creating certificate store. [{0}]", result_code));
            }
        }

        /// <summary>
        /// Counterpart of CreatePAB using SSF_REQUEST_REMOVE_PAB, with the same configuration check
        /// and logging.
        /// </summary>
        public static void DestroyPAB()
        {
            string pbaLocation = DataAccess.ConfigInfo["pbaLocation"];
            string pbaPassword = DataAccess.ConfigInfo["pbaPassword"];
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Removing PAB");

            if (pbaLocation == null || pbaPassword == null)
            {
                throw new Exception("Certificate store not configured properly.  Location or password are missing");
            }

            MeldanixArchiveLinkSSFLib.SSFOperationClass sslOclass = new MeldanixArchiveLinkSSFLib.SSFOperationClass();
            sslOclass.Action = MeldanixArchiveLinkSSFLib.SSFAction.SSF_REQUEST_REMOVE_PAB;

            sslOclass.ProfileName = pbaLocation;
            sslOclass.ProfilePassword = pbaPassword;

            MeldanixArchiveLinkSSFLib.SSFResultCode result_code = sslOclass.Execute();
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, string.Format("Profile removal returned: [{0}]", result_code));
            if (result_code != MeldanixArchiveLinkSSFLib.SSFResultCode.SSF_OK)
            {
                throw new Exception(string.Format("An error occurred when removing certificate store. [{0}]", result_code));
            }
        }

        public static void Validate(string authId, string message, string secKey)
        {
            // These UTF-16 bytes feed only the base64 trace line; for "AB" they are 41 00 42 00,
            // which logs as QQBCAA==.
            byte[] b = System.Text.Encoding.Unicode.GetBytes(message);
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Validating Certificate -- authId: " + authId);

            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Message: " + message);
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Message base64: " + Convert.ToBase64String(b));

            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Seckey: " + secKey);

            String pbaLocation = DataAccess.ConfigInfo["pbaLocation"];
            string pbaPassword = DataAccess.ConfigInfo["pbaPassword"];

            if (pbaLocation == null || pbaPassword == null)
            {
                throw new Exception("Certificate store not configured properly.  Location or password are missing");
            }

            string messtr = message;
            // Throws a FormatException if secKey is not valid base64, after the trace lines are
            // written and before any SSF call.
            byte[] seckeyb = Convert.FromBase64String(secKey);
            MeldanixArchiveLinkSSFLib.SSFOperationClass oclass = new MeldanixArchiveLinkSSFLib.SSFOperationClass();

            oclass.Action = MeldanixArchiveLinkSSFLib.SSFAction.SSF_VALIDATE;
            oclass.ProfileName = pbaLocation;
            oclass.ProfilePassword = pbaPassword;
            oclass.SecurityKey = seckeyb;
            // SSF receives ASCII bytes, one per character, so "AB" goes in as 41 42, not the two
            // bytes per character shown in the trace; characters outside ASCII become '?'.
            oclass.Message = System.Text.Encoding.ASCII.GetBytes(messtr);
            oclass.AuthId = authId;

            MeldanixArchiveLinkSSFLib.SSFResultCode result_code = oclass.Execute();
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, string.Format("Certificate Validation returned: [{0}]", result_code));
            if (result_code != MeldanixArchiveLinkSSFLib.SSFResultCode.SSF_OK)
            {
                // Failure surfaces as an ArchiveLinkException carrying invalid_certificate, not
                // the plain Exception the other SSF calls throw.
                throw new ArchiveLinkException(ArchiveLinkStatus.invalid_certificate, string.Format("An error occurred when validating url. [{0}]", result_code));
            }
        }
    }
}
