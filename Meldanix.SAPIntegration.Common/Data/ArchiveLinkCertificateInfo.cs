namespace Meldanix.SAPIntegration.Common.Data
{
    using System;
    using System.Configuration;
    using FenteLor;

    /// <summary>
    /// Summary description for ArchiveLinkCertificateInfo.
    /// </summary>
    public class ArchiveLinkCertificateInfo : ArchiveLinkAbstractCertificateInfo
    {
        /// <summary>
        /// Opens a data access on the dmsDataSource setting and takes a new key for AuthID, so each
        /// call of this constructor uses a key.
        /// </summary>
        public ArchiveLinkCertificateInfo()
        {
            var dataAccess = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
            AuthID = dataAccess.GenerateKey("authid");
        }

        /// <summary>
        /// This Constructor allows the calling code to create a new ArchiveLinkCertificateInfo object
        /// from a sapcertificate object. This constructor makes it possible to add more helper functionality to a dataObject, 
        /// furthermore, changes to the dataobject shema would be localized into this class.
        /// </summary>
        /// <param name="temp">The object from which to derive the properties of the ArchiveLinkCertificateInfo</param>
        public ArchiveLinkCertificateInfo(sapcertificate temp)
        {
            // The base default constructor runs first and sets up a row; this line then replaces
            // it with the caller's object.
            DataObject = temp;
        }

        public long AuthID
        {
            get { return DataObject.authnum; }
            set { DataObject.authnum = value; }
        }

        /// <summary>
        /// Repository 
        /// </summary>
        public string Repository
        {
            get
            {
                var dataAccess = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
                // Opens a new data access on each read. This throws if no repository has this id,
                // because Name is read on null.
                return dataAccess.GetRepositories().Find(RepositoryId).Name;
            }
            set
            {
                var dataAccess = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
                // Looks the repository up by name, and throws if it is not found, so only existing
                // repositories can be set.
                RepositoryInfo repoInfo = dataAccess.GetRepositories().Find(value);
                if (repoInfo == null)
                {
                    throw new Exception ("Repository not found.");
                }
                this.DataObject.repositorynum = repoInfo.ID;
            }

        }

        public long RepositoryId
        {
            get { return DataObject.repositorynum; }
        }

       
    }
}
