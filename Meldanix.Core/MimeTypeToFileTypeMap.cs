namespace Meldanix.Core
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Utility;
    using Meldanix.Data.Legacy;
    using Meldanix;

    /// <exclude />
    public class MimeTypeToFileTypeMap
    {
        /// <summary>
        /// Builds a many-valued map from MIME type to file types. Entries from the file type map
        /// are added first, so they come ahead of extension-map entries in each list.
        /// </summary>
        private static Dictionary<string, List<Meldanix.Common.Core.MimeTypeToFileType>> initMap(string dataSourceName)
        {
            Dictionary<string, List<Meldanix.Common.Core.MimeTypeToFileType>> mimeToFileMap =
                new Dictionary<string, List<Meldanix.Common.Core.MimeTypeToFileType>>();

            Dictionary<string, ExtensionToFileTypeMimeType> extensionToFileTypeMimeTypeMap =
                ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(dataSourceName);

            foreach (KeyValuePair<long, FileTypeToExtensionMimeType> pair
                in FileTypeToExtensionMimeTypeMap.GetFileTypeToExtensionMimeTypeMap(dataSourceName))
            {
                FileTypeToExtensionMimeType fm2em = pair.Value;
                // The display extension is carried over here. Entries that come from the extension
                // map leave it empty.
                Meldanix.Common.Core.MimeTypeToFileType m2fTemp = new Meldanix.Common.Core.MimeTypeToFileType(fm2em.MimeType,
                    fm2em.FileTypeID, fm2em.DisplayExtension, fm2em.FileExtension);

                // A null MIME type here would throw from the dictionary, so every file type entry
                // is expected to carry one.
                addItemToMimeTypeToFileTypeMap(mimeToFileMap, fm2em.MimeType, m2fTemp);
            }

            foreach (KeyValuePair<string, ExtensionToFileTypeMimeType> pair
                in extensionToFileTypeMimeTypeMap)
            {
                ExtensionToFileTypeMimeType em2fm = pair.Value;
                // Extension-map entries join the same lists. An exact duplicate of an entry
                // already present is skipped.
                Meldanix.Common.Core.MimeTypeToFileType m2fm =
                    new Meldanix.Common.Core.MimeTypeToFileType(em2fm.MimeType, em2fm.FileTypeID, string.Empty, em2fm.Extension);

                addItemToMimeTypeToFileTypeMap(mimeToFileMap, em2fm.MimeType, m2fm);
            }

            return mimeToFileMap;
        }

        /// <summary>
        /// We are given a map of mime types so that we can determine which file type to assume when we
        /// get given a specific mime type.  If the mime type has been specified in the base file type
        /// to extension mime type map, use it, otherwise check file type map.
        /// </summary>
        /// <param name="dataSourceName">Datasource Name used to look up the mime type</param>
        /// <param name="mimeType">String value representing the mime type looked up</param>
        /// <returns>List of MimeType To FileType objects containing the specified mime type</returns>
        public static List<Meldanix.Common.Core.MimeTypeToFileType>
            GetMimeTypeToFileType(string dataSourceName, string mimeType)
        {
            Meldanix.Common.Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");

            List<Meldanix.Common.Core.MimeTypeToFileType> fileTypes = null;
            // Cached per data source. The build also touches the extension and file type caches,
            // so those get filled as a side effect.
            Dictionary<string, List<Meldanix.Common.Core.MimeTypeToFileType>> mimeToFileTypeMap = CoreUtility.GetDatasourceCollection(
                dataSourceName,
                delegate (string dsn)
                {
                    return initMap(dsn);
                },
                CacheKey.MimeTypeToFileType);

            // Not sure this ever gets hit, but this comparison seems to appease overly vigilent code analyzers.
            if (mimeToFileTypeMap == null)
            {
                throw new ApplicationException("Unable to load the MimeTypeToFileType map");
            }

            // The lookup is exact and case-sensitive. An unknown MIME type returns null, not an
            // empty list.
            mimeToFileTypeMap.TryGetValue(mimeType, out fileTypes);

            return fileTypes;
        }

        //BA 11357 - Used to add the new MimeTypeToFileType to appropriate list, if needed
        private static void addItemToMimeTypeToFileTypeMap(
            Dictionary<string, List<Meldanix.Common.Core.MimeTypeToFileType>> mimeToFileMap,
            string newMimeType, Meldanix.Common.Core.MimeTypeToFileType mimeToFile)
        {
            // If no result list exists for the mime type yet, create the inner List and add it 
            // with the current file type.
            if (!mimeToFileMap.ContainsKey(newMimeType))
            {
                // The first entry for a MIME type starts its list, so a list is never empty.
                List<Meldanix.Common.Core.MimeTypeToFileType> fileTypeList = new List<Meldanix.Common.Core.MimeTypeToFileType>() { mimeToFile };
                mimeToFileMap.Add(newMimeType, fileTypeList);
            }
            else
            {
                // If we get here, the mime type already exists in the map, and we need to determine
                // if the mime type and the file type should be mapped, or we need to add a new FT2M to
                // the existing M2FT map list.
                if (mimeTypeAndFileTypeNeedsToBeMapped(mimeToFileMap[newMimeType], mimeToFile))
                {
                    // An entry is appended only if no entry with the same MIME type, extension and
                    // file type ID is already in the list.
                    mimeToFileMap[newMimeType].Add(mimeToFile);
                }
            }
        }

        /// <summary>
        /// Helper method takes the list and checks to see if the current set (indexed by the mime type) contains the 
        /// same FileTypeID and FileExtension
        /// </summary>
        private static bool mimeTypeAndFileTypeNeedsToBeMapped(List<Meldanix.Common.Core.MimeTypeToFileType> fileTypeList,
            Meldanix.Common.Core.MimeTypeToFileType mimeTypeToFile)
        {
            // Extensions are compared with ordinal, case-sensitive equality, so extensions that
            // differ only in case count as distinct entries.
            foreach (Meldanix.Common.Core.MimeTypeToFileType fileType in fileTypeList)
            {
                if (fileType.MimeType == mimeTypeToFile.MimeType
                    && fileType.FileExtension == mimeTypeToFile.FileExtension
                    && fileType.FileTypeID == mimeTypeToFile.FileTypeID)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
