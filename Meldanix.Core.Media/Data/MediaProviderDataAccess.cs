using System.Collections.Generic;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Media.Data
{
	/// <summary>
	/// Default implementation of IMediaProviderDataAccess: reads and updates media providers,
	/// media items and their pages through the static queries of the data source's
	/// <see cref="MediaProviderContext"/>.
	/// </summary>
	internal class MediaProviderDataAccess : IMediaProviderDataAccess
	{
		private readonly IMediaProviderContext _context;

		public MediaProviderDataAccess(Session session)
			: this(session.DataSourceName)
		{
		}

		public MediaProviderDataAccess(string dataSourceName)
		{
			_context = MediaProviderContext.Create(dataSourceName);
		}

		/// <summary>
		/// Media on a disk group of type 100 are external streams: their page's file path is the
		/// external media id, and flags 1 keeps an extension from being added to it.
		/// </summary>
		public DataObjectList<mpmedia> GetMediaItemsByStatus(long status)
		{
			var result = new DataObjectList<mpmedia>();
			foreach (AggregateDataObject aggregateItem in _context.MediaQueryByStatus(status))
			{
				mpmedia media = aggregateItem.GetDataObject<mpmedia>();
				if (aggregateItem.GetDataObject<diskgroup>().diskgrouptype == 100)
				{
					media.externalmediaid = aggregateItem.GetDataObject<itemdatapage>().filepath;
					media.flags = 1;
				}
				result.Add(media);
			}
			return result;
		}

		public mpmediafile GetMediaFilesByMediaNum(long mediaNum)
		{
			return _context.MediaFileQueryByMediaNum(mediaNum);
		}

		/// <summary>
		/// The platters of the disk group holding the media's page, limited to the page's logical
		/// platter.
		/// </summary>
		public DataObjectList<physicalplatter> GetPhysicalPlatterByDg(long mediaNum)
		{
			itemdatapage page = GetItemDataPageByItemNum(_context.MediaFileQueryByMediaNum(mediaNum).itemnum);
			var result = new DataObjectList<physicalplatter>();
			foreach (physicalplatter platter in _context.PhysicalPlatterQueryBydgNum(page.diskgroupnum))
			{
				if (platter.logicalplatternum == page.logicalplatternum)
				{
					result.Add(platter);
				}
			}
			return result;
		}

		public void GetLicenseKeyAndLibraryByDocID(string dataSourceName, long documentID, out string libraryName, out string licenseKey, out string baseURL)
		{
			ReadLicenseKeyAndLibrary(dataSourceName, _context.QueryUserLicenseKeyAndProviderLibraryByDocID(documentID), out libraryName, out licenseKey, out baseURL);
		}

		public void GetLicenseKeyAndLibraryByDocTypeID(string dataSourceName, long docTypeID, out string libraryName, out string licenseKey, out string baseURL)
		{
			ReadLicenseKeyAndLibrary(dataSourceName, _context.QueryUserLicenseKeyAndProviderLibraryByDocTypeID(docTypeID), out libraryName, out licenseKey, out baseURL);
		}

		public mpprovider GetMediaProviderByDocTypeID(long docTypeID)
		{
			return _context.QueryProviderByDocTypeID(docTypeID);
		}

		public mpprovider GetMediaProviderByID(long providerID)
		{
			return _context.QueryProviderByID(providerID);
		}

		public itemdatapage GetItemDataPageByItemNum(long itemNum)
		{
			return _context.ItemdataQueryBydgNum(itemNum);
		}

		/// <summary>
		/// The provider's decrypted license key, its service address and its user name.
		/// </summary>
		public (string, string, string) GetLicenseKeyAndBaseURLByProviderID(string dataSourceName, long providerID)
		{
			mpprovider provider = GetMediaProviderByID(providerID);
			return (DecryptPassword(dataSourceName, provider), provider.mpserviceaddress, provider.mpauthname);
		}

		public void UpdateExternalMediaIDAndStatus(long mediaNum, string externalMediaID, long status)
		{
			_context.QueryUpdateMediaExternalIDAndStatus(externalMediaID, status, mediaNum);
		}

		public void UpdateMediaStatus(long mediaNum, long status)
		{
			_context.QueryUpdateMediaStatus(status, mediaNum);
		}

		public void UpdateExternalMediaID(long mediaNum, string externalMediaID)
		{
			_context.QueryUpdateExternalMediaID(externalMediaID, mediaNum);
		}

		public void UpdateItemDataPage(long itemNum, long diskGroupNum, long logicalPlatterNum, string filePath)
		{
			_context.QueryUpdateItemDataPage(diskGroupNum, logicalPlatterNum, filePath, itemNum);
		}

		public DataObjectList<schedulerjob> GetSchedulerJobByTaskType(long taskType)
		{
			var result = new DataObjectList<schedulerjob>();
			foreach (schedulerjob job in _context.GetSchedulerJobForTaskType(taskType))
			{
				result.Add(job);
			}
			return result;
		}

		/// <summary>
		/// The out values are empty when no provider library matches; with a library but no
		/// provider only the library name is set.
		/// </summary>
		private static void ReadLicenseKeyAndLibrary(string dataSourceName, AggregateDataObject row, out string libraryName, out string licenseKey, out string baseURL)
		{
			libraryName = string.Empty;
			licenseKey = string.Empty;
			baseURL = string.Empty;
			mpproviderlibrary library = row?.GetDataObject<mpproviderlibrary>();
			if (library != null)
			{
				libraryName = library.mplibraryname;
				mpprovider provider = row.GetDataObject<mpprovider>();
				if (provider != null)
				{
					baseURL = provider.mpserviceaddress;
					licenseKey = DecryptPassword(dataSourceName, provider);
				}
			}
		}

		/// <summary>
		/// The provider row holds the encrypted password with its entropy and algorithm.
		/// </summary>
		private static string DecryptPassword(string dataSourceName, mpprovider provider)
		{
			return CryptoHelper.CreateCryptoHelper(dataSourceName, CryptoContext.Password).Decrypt(new CryptoProperties
			{
				EncryptedValue = provider.mppassword,
				Entropy = provider.initvectordata,
				AlgorithmID = provider.cryptotype
			});
		}
	}
}
