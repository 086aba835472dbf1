using System;
using System.Configuration;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.SAPIntegration.Common.Data
{
    public class ArchiveLinkCertificateInfoView : ArchiveLinkAbstractCertificateInfo
    {
        private readonly RepositoryInfoList _repositoryList = new RepositoryInfoList();

        /// <summary>
        /// The Default Constructor
        /// </summary>
        public ArchiveLinkCertificateInfoView()
        {
            // The base constructor already sets this status.
            DataObject.status = Convert.ToInt64(Status.Deactivated);
        }

        /// <summary>
        /// This Constructor allows the calling code to create a new ArchiveLinkCertificateInfoView object
        /// from a Meldanix.Data.DataObject object. This constructor makes it possible to add 
        /// more helper functilityt to a dataObject, furthermore, changes to the dataobject shema would
        /// be localized into this class.
        /// </summary>
        /// <param name="dataobj">The object from which to derive the properties of the ArchiveLinkCertificateInfoView</param>
        public ArchiveLinkCertificateInfoView(DataObject dataobj)
        {
            // Throws InvalidCastException unless the object is a sapcertificate.
            DataObject = (sapcertificate)dataobj;
        }

        /// <summary>
        /// Ids that are not found are ignored and ids already present are skipped, so each
        /// repository appears at most once.
        /// </summary>
        internal void AddRepository(long repositoryID)
        {
            var dataAccess = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
            RepositoryInfo repoInfo = dataAccess.GetRepositories().Find(repositoryID);

            if (repoInfo == null)
                return;

            if (Repositories.Find(repoInfo.ID) == null)
                Repositories.Add(repoInfo);
        }

        /// <summary>
        /// The list of Repositories
        /// </summary>
        public RepositoryInfoList Repositories
        {
            get { return _repositoryList; }   
        }

        /// <summary>
        /// Auth ID
        /// </summary>
        public long AuthID
        {
            get { return DataObject.authnum; }
            set { DataObject.authnum = value; }
        }
    }
}
