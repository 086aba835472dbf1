using System;
using System.IO;
using FenteLor;

namespace Meldanix.SAPIntegration.Common.Data
{
    /// <summary>
    /// Summary description for ArchiveLinkAbstractCertificateInfo.
    /// </summary>
    public abstract class ArchiveLinkAbstractCertificateInfo
    {
        /// <summary>
        /// Wraps the database row; each property reads and writes this object, so changes go
        /// straight to the row.
        /// </summary>
        private sapcertificate dataObject;
        private byte[] _certData;

        public ArchiveLinkAbstractCertificateInfo()
        {
            dataObject = new sapcertificate();
            // New certificates start as Deactivated.
            dataObject.status = Convert.ToInt64(Status.Deactivated);
        }

        /// <summary>
        /// This Constructor allows the calling code to create a new ArchiveLinkAbstractCertificateInfo object
        /// from a sapcertificate object that is created from the query from the Meldanix.Data.DataAccess class. This
        /// constructor makes it possible to add more helper functionality to a dataObject, furthermore, changes to
        /// the dataobject shema would be localized into this class.
        /// </summary>
        /// <param name="obj">The object from which to derive the properties of the ArchiveLinkAbstractCertificateInfo</param>
        public ArchiveLinkAbstractCertificateInfo(sapcertificate obj)
        {
            // No copy is made; the caller's object is shared, and null is not checked here.
            dataObject = obj;
        }

        /// <summary>
        /// SAP AUTH ID
        /// </summary>
        public string SAPAuthID
        {
            get { return dataObject.sapauthid; }
            set { dataObject.sapauthid = value; }
        }

        /// <summary>
        /// Cert status
        /// </summary>
        public Status CertStatus
        {
            // Casts the stored long to the enum; a value outside the enum yields an unnamed enum
            // value, not an exception.
            get { return (Status)dataObject.status; }
            set { dataObject.status = Convert.ToInt64(value); }
        }


        /// <summary>
        /// Cert file name
        /// </summary>
        public string Filename
        {
            get
            {
                return dataObject.certfile;
            }
            set {
                dataObject.certfile = value;
            }
        }

        /// <summary>
        /// Raw view of the same status column as CertStatus; setting either one changes both.
        /// </summary>
        public long STATUS
        {
            get
            {
                return dataObject.status;
            }
            set
            {
                dataObject.status = value;
            }
        }
        /// <summary>
        /// Cert file data
        /// </summary>
        public Byte[] CertificateData
        {
            get
            {
                // Loads the file on first access and caches it; setting the property replaces the
                // cache and the file is not read.
                if (_certData == null)
                {
                    FileStream fileStream = null;
                    BinaryReader reader = null;
                    byte[] newArray = null;
                    try
                    {
                        string basePath = DataAccess.ConfigInfo["certificatePath"];
                        string filename = this.Filename;
                        fileStream = new FileStream(
                            string.Format("{0}\\{1}", basePath, filename), 
                            FileMode.Open, FileAccess.Read);

                        reader = new BinaryReader(fileStream);
                        // The cast to int limits reads to files under 2 GB.
                        newArray = reader.ReadBytes((int)fileStream.Length);
                    }
                    catch (Exception)
                    {
                        // Any failure, including a missing file or a bad path, is rethrown with
                        // this one message and the inner exception is dropped.
                        throw new Exception("Unable to process certificate data. The certficate path was inaccessible");
                    }
                    finally
                    {
                        if (reader != null)
                            reader.Close();

                        if (fileStream != null)
                            fileStream.Close();
                    }
                    // Only reached on success, so a failed load leaves the cache null and the next
                    // access tries again.
                    this._certData = newArray;
                }
                return this._certData;
            }
            set { _certData = value; }
        }

        /// <summary>
        /// Cert version
        /// </summary>
        public string Version
        {
            get { return dataObject.version; }
            set { dataObject.version = value; }
        }

        public long RepositoryID
        {
            get { return dataObject.repositorynum; }
            set { dataObject.repositorynum = value; }
        }

        /// <summary>
        /// The Data Object
        /// </summary>
        public sapcertificate DataObject
        {
            get
            {
                return dataObject;
            }
            set
            {
                dataObject = value;
            }
        }


        /// <summary>
        /// Status of the certificate
        /// </summary>
        public enum Status
        {
            Deactivated = 0,
            ActivationInProgress = 1,
            Activated = 2,
            Duplicate = 3,
            Problem = 4,

            // The names the content server's certificate handling (136) uses.
            saved_not_activate = Deactivated,
            active = ActivationInProgress,
            taken_over = Activated,
            duplicate = Duplicate,
            failed_to_takeover = Problem,
            // The names the ArchiveLink admin pages (013) show them under; the two kinds of activation
            // still in progress have no number in any caller or data, so they take the next ones.
            Not_Activated = Deactivated,
            Activatation_in_Progress = ActivationInProgress,
            ReActivatation_in_Progress = 5,
            Activatation_in_Progress_Email_Sent = 6,
        }
    }
}
