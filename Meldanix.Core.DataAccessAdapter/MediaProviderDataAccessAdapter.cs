using System.Collections.Generic;

using Meldanix.Core.Media.Data;
using Meldanix.Core.Security.CryptoFactory;
using static Meldanix.CryptoContext;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.DataAccessAdapter
{
    public class MediaProviderDataAccessAdapterFactory : IMediaProviderDataAccessFactory
    {
        /// <summary>
        /// Creates an instance of an IMediaProviderDataAccess class
        /// </summary>
        /// <param name="session">Session to the DSN</param>
        /// <returns>IMediaProviderDataAccess</returns>
        public IMediaProviderDataAccess Create(Session session)
        {

            return Create(session, MediaProviderContext.Create(session.DataSourceName), new CryptoHelperWrapper());
        }
        public IMediaProviderDataAccess Create(Session session, IMediaProviderContext context, CryptoHelperWrapper cryptoHelperCache)
        {
            return new MediaProviderDataAccessAdapter(session, context, cryptoHelperCache);
        }

        /// <summary>
        /// Creates an instance of an IMediaProviderDataAccess class
        /// </summary>
        /// <param name="dataSourceName">Data Source Name</param>
        /// <returns>IMediaProviderDataAccess</returns>
        public IMediaProviderDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, MediaProviderContext.Create(dataSourceName), new CryptoHelperWrapper());
        }

        public IMediaProviderDataAccess Create(string dataSourceName, IMediaProviderContext context, CryptoHelperWrapper cryptoHelperCache)
        {
            return new MediaProviderDataAccessAdapter(dataSourceName, context, cryptoHelperCache);
        }
    }
    /// <summary>
    /// Built with either a Session or only a data source name; in the second case _session stays
    /// null.
    /// </summary>
    internal class MediaProviderDataAccessAdapter : IMediaProviderDataAccess
    {
        private string _dataSourceName;
        private Session _session;
        private IMediaProviderContext _context;
        private CryptoHelperWrapper _cryptoHelperCache;

        internal MediaProviderDataAccessAdapter(Session session, IMediaProviderContext context, CryptoHelperWrapper cryptoHelperCache)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
            _cryptoHelperCache = cryptoHelperCache;
        }

        internal MediaProviderDataAccessAdapter(string dataSourceName, IMediaProviderContext context, CryptoHelperWrapper cryptoHelperCache)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _cryptoHelperCache = cryptoHelperCache;
        }

        #region IMediaProviderDataAccess Members

        /// <summary>
        /// Method will return a MediaItemList from the db that is configured with the correct status flag.
        /// </summary>
        /// <param name="status">This will specify which documents to grab from the db.
        /// States are:
        /// -New Items - 2
        /// -Items that are completed - 0,
        /// -Items that trigger Watchers - 1,
        /// -NRC Received - 3,
        /// -Show - <c>ShowProviderMedia = -1</c>.
        /// </param>
        /// <returns>MediaItemList of items from the database that have the correct status flag</returns>
        public DataObjectList<mpmedia> GetMediaItemsByStatus(long status)
        {
            IEnumerable<AggregateDataObject> mediaItems = _context.MediaQueryByStatus(status);
            DataObjectList<mpmedia> result = new DataObjectList<mpmedia>();
            foreach (AggregateDataObject aggregateItem in mediaItems)
            {
                mpmedia media = aggregateItem.GetDataObject<mpmedia>();
                // Disk group type 100 marks an external stream, so the item data page file path
                // replaces the external media id.
                if (aggregateItem.GetDataObject<diskgroup>().diskgrouptype == 100)
                {
                    itemdatapage itemDataPage = aggregateItem.GetDataObject<itemdatapage>();
                    media.externalmediaid = itemDataPage.filepath;
                    // Each media row is added whether or not the disk group test passes.
                    media.flags = 1; //this is an external stream, so send the flag as one so that we don't get .W3 added to the end of the item
                }
                result.Add(media);
            }
            return result;
        }

        /// <summary>
        /// This method returns an mpmediafile from the db with the corresponding mediaNum.
        /// </summary>
        /// <param name="mediaNum">Media Num is the same num as the argument and we use that num to get the corresponding mpmediafile</param>
        /// <returns>mpmediafile from the db that has the corresponding mediaNum</returns>
        public mpmediafile GetMediaFilesByMediaNum(long mediaNum)
        {
            return _context.MediaFileQueryByMediaNum(mediaNum);
        }

        /// <summary>
        /// GetPhysicalPlatterByDg will get the physicalplatter for the item that has the corresponding mediaNum. We need the mpmediafile from the db to get the itemdatapage
        /// and with the itemdatapage get the diskgroup num in it but we need the logical platter num too so we have to go through a list of physical platters that have the
        /// corresponding diskgroup num and take out all the ones that don't have the same logical platter num.
        /// </summary>
        /// <param name="mediaNum">MediaNum from the mpmediafile row in the db. Used to get the specific mpmediafile</param>
        /// <returns>List of physical platters with the corresponding diskgroup num and logical platter num</returns>
        public DataObjectList<physicalplatter> GetPhysicalPlatterByDg(long mediaNum)
        {
            // Dereferenced without a null check, so an unknown mediaNum throws instead of
            // returning an empty list.
            mpmediafile mpmedia = _context.MediaFileQueryByMediaNum(mediaNum);
            itemdatapage itemdatapage = GetItemDataPageByItemNum(mpmedia.itemnum);
            long diskGroupNum = itemdatapage.diskgroupnum;
            long logicalPlatterNum = itemdatapage.logicalplatternum;
            IEnumerable<physicalplatter> physicalplatters = _context.PhysicalPlatterQueryBydgNum(diskGroupNum);
            DataObjectList<physicalplatter> result = new DataObjectList<physicalplatter>();
            // Only platters in the disk group whose logical platter number matches the item's page
            // are kept.
            foreach (physicalplatter item in physicalplatters)
            {
                if (item.logicalplatternum == logicalPlatterNum)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// All three out values start as empty strings and stay empty when no library row is found.
        /// </summary>
        public void GetLicenseKeyAndLibraryByDocID(string dataSourceName, long documentID, out string libraryName, out string licenseKey, out string baseURL)
        {
            AggregateDataObject mediaProvider = _context.QueryUserLicenseKeyAndProviderLibraryByDocID(documentID);
            // A null query result becomes a null library through the null-conditional, so nothing
            // further is read.
            mpproviderlibrary library = mediaProvider?.GetDataObject<mpproviderlibrary>();
            libraryName = string.Empty;
            baseURL = string.Empty;
            licenseKey = string.Empty;
            if (library != null)
            {
                libraryName = library.mplibraryname;
                mpprovider provider = mediaProvider.GetDataObject<mpprovider>();
                // With a library but no provider, only the library name is filled; the URL and key
                // stay empty.
                if (provider != null)
                {
                    baseURL = provider.mpserviceaddress;
                    // The license key is decrypted with the caller's data source name, not this
                    // adapter's.
                    licenseKey = _cryptoHelperCache.DecryptPassword(dataSourceName, provider);
                }
            }
        }

        /// <summary>
        /// Gets the corresponding license key, library name, and base url from the mppprovider and mpproviderlibrary tables.
        /// Uses the provided document type ID to get the corresponding media provider. GetMediaProviderByDocTypeId.
        /// </summary>
        /// <param name="dataSourceName">Data source name for the database.</param>
        /// <param name="docTypeID">The document type ID.</param>
        /// <param name="libraryName">Out: The library name.</param>
        /// <param name="licenseKey">Out: The license key.</param>
        /// <param name="baseURL">Out: The base url.</param>
        public void GetLicenseKeyAndLibraryByDocTypeID(string dataSourceName, long docTypeID, out string libraryName, out string licenseKey, out string baseURL)
        {
            // Same lookup and empty-string defaults as the document id overload, keyed by document
            // type.
            AggregateDataObject mediaProvider = _context.QueryUserLicenseKeyAndProviderLibraryByDocTypeID(docTypeID);
            mpproviderlibrary library = mediaProvider?.GetDataObject<mpproviderlibrary>();
            libraryName = string.Empty;
            baseURL = string.Empty;
            licenseKey = string.Empty;
            if (library != null)
            {
                libraryName = library.mplibraryname;
                mpprovider provider = mediaProvider.GetDataObject<mpprovider>();
                if (provider != null)
                {
                    baseURL = provider.mpserviceaddress;
                    licenseKey = _cryptoHelperCache.DecryptPassword(dataSourceName, provider);
                }
            }
        }

        /// <summary>
        /// Method will return a single media provider from the db that has a docTypeId that matches the argument.
        /// </summary>
        /// <param name="docTypeID">Docment type id is the same through out different databases but will correspond to documents that are of a certain type</param>
        /// <returns>a single media provider from the db that has a docTypeId that matches the argument</returns>
        public mpprovider GetMediaProviderByDocTypeID(long docTypeID)
        {
            return _context.QueryProviderByDocTypeID(docTypeID);
        }

        /// <summary>
        /// Method will return a mediaProvider from the db that corresponds to the ProviderID
        /// </summary>
        /// <param name="providerID">Provider id is what we use to get the mediaprovider that we are looking for</param>
        /// <returns>A MediaProvider from the db that corresponds to the ProviderID</returns>
        public mpprovider GetMediaProviderByID(long providerID)
        {
            return _context.QueryProviderByID(providerID);
        }

        /// <summary>
        /// Method will return a single itemdatapage from the db that has the corresponding itemNum.
        /// </summary>
        /// <param name="itemNum">itemNum is a unique number that is the same for all itemdatapage, mpmedia, and mpmediafile.</param>
        /// <returns>The itemdatapage from the database that has the corresponding itemNum.</returns>
        public itemdatapage GetItemDataPageByItemNum(long itemNum)
        {
            // The lookup is called by item number even though the context method name mentions a
            // disk group number.
            return _context.ItemdataQueryBydgNum(itemNum);
        }

        /// <summary>
        /// Method will look up the media provider with the given providerID and return its decrypted license key,
        /// http service base url and user name.
        /// </summary>
        /// <param name="dataSourceName">Data source name for the database.</param>
        /// <param name="providerID">The id of the media provider.</param>
        /// <returns>Decrypted license key, http service base url and user name from the database.</returns>
        public (string, string, string) GetLicenseKeyAndBaseURLByProviderID(string dataSourceName, long providerID)
        {
            // The provider is not null-checked, so an unknown providerID throws here.
            mpprovider provider = GetMediaProviderByID(providerID);
            var baseURL = provider.mpserviceaddress;
            var licenseKey = _cryptoHelperCache.DecryptPassword(dataSourceName, provider);
            var authName = provider.mpauthname;
            return (licenseKey, baseURL, authName);
        }

        /// <summary>
        /// This method takes and externalmediaid and a status and passes them to the db method that updates the db
        /// with the new status and an external media id. The old staut will be erased and replaced with the new one. These statuses
        /// are:
        /// - Completed Doc - 0
        /// - New Doc - 2
        /// - Stream Locked - (mpmedia and mpmediafile only)(4)
        /// </summary>
        /// <param name="mediaNum"></param>
        /// <param name="externalMediaID">externalmediaid is from a completed media provider. The externalmediaid tells us where on their system they put the document</param>
        /// <param name="status">Status value is one of the following:
        /// - Completed Doc - 0
        /// - New Doc - 2
        /// - Stream Locked - (mpmedia and mpmediafile only)(4)
        /// </param>
        public void UpdateExternalMediaIDAndStatus(long mediaNum, string externalMediaID, long status)
        {
            // The context takes its arguments in a different order from this method, with mediaNum
            // last.
            _context.QueryUpdateMediaExternalIDAndStatus(externalMediaID, status, mediaNum);
        }

        /// <summary>
        /// This method takes a status and passes it to the db method that updates the db
        /// with the new status. The old staut will be erased and replaced with the new one. These statuses
        /// are:
        /// - Completed Doc - 0 
        /// -Checkin Named Document Completed Doc - 4
        /// - New Doc - 2
        /// - Stream Locked - (mpmedia and mpmediafile only)(4)
        /// - Mark Check-in/out in Progress at workstation - 8
        /// </summary>
        /// <param name="mediaNum"></param>
        /// <param name="status">Status value is one of the following:
        /// - Completed Doc - 0
        /// - Checkin Named Document Completed Doc - 4
        /// - New Doc - 2
        /// - Stream Locked - (mpmedia and mpmediafile only)(4)
        /// - Mark Check-in/out in Progress at workstation - 8
        /// </param>
        public void UpdateMediaStatus(long mediaNum, long status)
        {
            // Status is written as given; values are not checked here.
            _context.QueryUpdateMediaStatus(status, mediaNum);
        }

        public void UpdateExternalMediaID(long mediaNum, string externalMediaID)
        {
            _context.QueryUpdateExternalMediaID(externalMediaID, mediaNum);
        }

        public void UpdateItemDataPage(long itemNum, long diskGroupNum, long logicalPlatterNum, string filePath)
        {
            // Argument order differs from this method's signature, with itemNum passed last.
            _context.QueryUpdateItemDataPage(diskGroupNum, logicalPlatterNum, filePath, itemNum);
        }

        /// <summary>
        /// Method will return schedulerjobs from the queue that have the same tasktype as the task type argument in the same order they are in the queue.  These
        /// tasktypes are:
        /// ArchiveExportJob - 16, 
        /// ArchiveImportJob - 17,
        /// StreamingJob - 18,
        /// StreamingResumeJob - 19, 
        /// StreamingStopJob - 20, 
        /// DocumentDownload - 21,
        /// CheckoutAndConvert - 31
        /// </summary>
        /// <param name="taskType">Task type is used as an argument to get the specific schedulerjobs from the db</param>
        /// <returns>Returns a list of schedulerjobs sorted by the priority that are the same task type as the task type argument</returns>
        public DataObjectList<schedulerjob> GetSchedulerJobByTaskType(long taskType)
        {
            // Jobs are copied in the order the context returns them.
            IEnumerable<schedulerjob> jobs = _context.GetSchedulerJobForTaskType(taskType);
            DataObjectList<schedulerjob> result = new DataObjectList<schedulerjob>();
            foreach (schedulerjob job in jobs)
            {
                result.Add(job);
            }
            return result;
        }

        #endregion IMediaProviderDataAccess Members

    }

    /// <summary>
    /// Virtual so tests can replace decryption with a stub.
    /// </summary>
    public class CryptoHelperWrapper
    {
        public virtual string DecryptPassword(string dataSourceName, mpprovider provider)
        {
            // A helper is created on every call for the given data source, in the password context.
            CryptoHelper cryptoHelper = CryptoHelper.CreateCryptoHelper(dataSourceName, CryptoContext.Password);
            // Password, entropy and algorithm id all come from the provider row, so all three must
            // be stored together.
            CryptoProperties cryptProps = new CryptoProperties
            {
                EncryptedValue = provider.mppassword,
                Entropy = provider.initvectordata,
                AlgorithmID = provider.cryptotype
            };

            return cryptoHelper.Decrypt(cryptProps);
        }
    }
}
