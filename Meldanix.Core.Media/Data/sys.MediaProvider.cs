namespace Meldanix.Core.Media.Data
{
	using System;

    using Meldanix.Data.Legacy;
	using FenteLor;
    using Meldanix.Core;
	using Meldanix.Data;

	public class MediaProvider : CoreDataObjectContainerDataSourceBased<mpprovider>
	{
		/// <summary>
		/// Initializes an empty instance of the <see cref="MediaProvider"/> class.
		/// </summary>
		public MediaProvider()
			: base()
		{
		}

		/// <summary>
		/// Initializes an empty instance of the <see cref="MediaProvider"/> class for a specific data source.
		/// </summary>
		public MediaProvider(string dataSourceName)
			: base()
		{
			DataSourceName = dataSourceName;
		}

		/// <summary>
		/// Initializes an instance of the <see cref="MediaProvider"/> class with the specified
		/// <paramref name="provider"/> for a specific data source.
		/// </summary>
		public MediaProvider(string dataSourceName, mpprovider provider)
			: this()
		{
            DataSourceName = dataSourceName;
            dataObject = provider ?? new mpprovider();
		}

        /// <summary>
        /// Gets or sets the MpProviderNum value on the schema object container for this instance.
        /// </summary>
        public long ID
        {
            get { return dataObject.mpprovidernum; }
            set { dataObject.mpprovidernum = value; }
        }

        /// <summary>
        /// Gets or sets the MpProviderName value on the schema object container for this instance.
        /// </summary>
		public string ProviderName
        {
			get { return dataObject.mpprovidername; }
			set { dataObject.mpprovidername = value; }
		}

        /// <summary>
        /// Gets or sets the MpAuthName value on the schema object container for this instance.
        /// </summary>
		public string AuthenticationName
        {
			get { return dataObject.mpauthname; }
			set { dataObject.mpauthname = value; }
		}

        /// <summary>
        /// Gets or sets the MpPassword value on the schema object container for this instance.
        /// </summary>
		public string AuthenticationPassword
        {
			get { return dataObject.mppassword; }
			set { dataObject.mppassword = value; }
		}

		/// <summary>
		/// Gets or sets the IV value on the schema object container for this instance.
		/// </summary>
		public string IV
        {
			get { return dataObject.initvectordata; }
			set { dataObject.initvectordata = value; }
		}

        /// <summary>
        /// Gets or sets the CryptoType value on the schema object container for this instance.
        /// </summary>
		public long CryptoType
        {
			get { return dataObject.cryptotype; }
			set { dataObject.cryptotype = value; }
		}

		/// <summary>
		/// Gets or sets the Vendor value on the schema object container for this instance.
		/// </summary>
		public long Vendor
		{
			get { return dataObject.mpvendor; }
			set { dataObject.mpvendor = value; }
		}

		/// <summary>
		/// Gets or sets the ServiceAddress value on the schema object container for this instance.
		/// </summary>
		public string ServiceAddress
		{
			get { return dataObject.mpserviceaddress; }
			set { dataObject.mpserviceaddress = value; }
		}

		/// <summary>
		/// Gets or sets the Flags value on the schema object container for this instance.
		/// </summary>
		public long Flags
		{
			get { return dataObject.flags; }
			set { dataObject.flags = value; }
		}

		public bool IsVendorTwistage
		{
			get
			{
				return (dataObject.mpvendor == (long)MediaVendor.Twistage ? true : false);
			}
		}

		public bool IsLocalStorage
		{
			get
			{
				return (dataObject.flags == (long)MediaProviderFlags.StoreLocal ? true : false);
			}
		}

		/// <summary>
		/// Gets the media provider configured for the specified document type.
		/// </summary>
		public static MediaProvider GetMediaProviderForDocType(Session session, long documentTypeID)
		{
			FenteLor.mpprovider mpProvider = MediaProviderDataAccessRegistry.Instance.GetService().Create(session).GetMediaProviderByDocTypeID(documentTypeID);
			return new MediaProvider(session.DataSourceName, mpProvider);
		}

		public static bool IsTwistageMedia(Session session, Rendition rendition)
		{
			bool isTwistageMedia = false;

			if (rendition.FileType.FileTypeID == FileTypes.MEDIALINK)
			{
				isTwistageMedia = (GetMediaProviderForDocType(session, rendition.Document.DocumentTypeID).IsVendorTwistage);
			}

			return isTwistageMedia;
		}

		public static bool IsMediaUploadTaskSetup(Session session)
		{
			DataObjectList<schedulerjob> mediaUploadJob = null;
			IMediaProviderDataAccess dataAccess = MediaProviderDataAccessRegistry.Instance.GetService().Create(session);
			bool isTaskSetup = false;
			int notActiveTasksCount = 0;

			mediaUploadJob = dataAccess.GetSchedulerJobByTaskType((long)Meldanix.Common.Core.Scheduler.Enumerations.SchedulerTaskType.TwistageUploadTask);
			if (mediaUploadJob != null && (!mediaUploadJob.IsEmpty))
			{
				foreach (schedulerjob job in mediaUploadJob)
				{
					if (job.jobstatus == (long)Meldanix.Common.Core.Scheduler.Enumerations.JobStatus.OnHold || job.jobstatus == (long)Meldanix.Common.Core.Scheduler.Enumerations.JobStatus.Done)
					{
						notActiveTasksCount++;
					}
				}

				if (mediaUploadJob.Count > notActiveTasksCount)
				{
					isTaskSetup = true;
				}
			}

			return isTaskSetup;
		}

		/// <summary>
		/// Media Provider flags defined
		/// </summary>
		[Flags]
		public enum MediaProviderFlags : long
		{
			/// <summary>
			/// No flags
			/// </summary>
			None = 0x0000,

			/// <summary>
			/// Media is local
			/// </summary>
			StoreLocal = 0x0001

		}

		/// <summary>
		/// This enum defines the different media vendors
		/// </summary>
		public enum MediaVendor : long
		{
			/// <summary>
			/// This is configured to work with the Wowza media server
			/// </summary>
			Wowza = 0,

			/// <summary>
			/// This is configured to work with the twistage media provider
			/// </summary>
			Twistage = 1
		}
	}
}
