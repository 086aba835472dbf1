/*
 * Exposes the mpsettings row of media settings through typed properties and caches one loaded
 * instance for the whole process. GetMediaSettings loads it on the first call, under a lock,
 * through the data access from MediaDataAccessRegistry, and returns that same object afterwards.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Media.Data
{
    public class MediaSettings : CoreDataObjectContainerDataSourceBased<mpsettings>
    {
        #region Properties
        public long ID
        {
            get { return base.dataObject.mpsettingsnum; }
            set { base.dataObject.mpsettingsnum = value; }
        }

        public DateTime SystemSync
        {
            get { return base.dataObject.mpsystemsync; }
            set { base.dataObject.mpsystemsync = value; }
        }

        public DateTime ItemSync
        {
            get { return base.dataObject.mpitemsync; }
            set { base.dataObject.mpitemsync = value; }
        }

        public long TokenLifetime
        {
            get { return base.dataObject.tokenlifetime; }
            set { base.dataObject.tokenlifetime = value; }
        }

        /// <summary>
        /// This value might not make sense for all videos (smooth streaming). For those items,
        /// this value will be invalid and CaptionDocumentTypeID should be used instead.
        /// </summary>
        public long MediaDocumentTypeID
        {
            get { return base.dataObject.itemtypenum; }
            set { base.dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// The document type used when associating this caption
        /// with the MediaItem in a document-media caption relationship.
        /// </summary>
        public long CaptionDocumentTypeID
        {
            get { return base.dataObject.captionitemtypenum; }
            set { base.dataObject.captionitemtypenum = value; }
        }

        public long BitrateLimit
        {
            get { return base.dataObject.maxuploadbitrate; }
            set { base.dataObject.maxuploadbitrate = value; }
        }
        #endregion

        /// <summary>
        /// Shared by all data sources: the first call's data source decides what every later call
        /// receives, whatever name it passes.
        /// </summary>
        private static MediaSettings _cachedSettings = null;
        private static Object _cachedSettingsLock = new Object();

        public static MediaSettings GetMediaSettings(string dataSource)
        {
            // The lock makes concurrent first calls load the settings only once. If the load
            // returns null, the next call tries again.
            lock (_cachedSettingsLock)
            {
                if (_cachedSettings == null)
                {
                    IMediaDataAccess da = MediaDataAccessRegistry.Instance.GetService().Create(dataSource);
                    _cachedSettings = da.GetMediaSettings();
                }

                // Callers get the shared instance itself, so setting a property on it changes what
                // every later caller sees.
                return _cachedSettings;
            }
        }

        public MediaSettings()
        {
        }
    }
}
