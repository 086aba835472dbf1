/*
 * Builds a map for each datasource from a file type ID to its extensions and MIME types, obtained
 * through CoreUtility.GetDatasourceCollection with the FileTypeToExtensionMimeType cache key and
 * initMap as the loader. initMap starts from the base mappings and lays the datasource's file
 * types over them. Lookups by numeric ID or by the FileTypes enum go through that map and return
 * null when the ID has no entry.
 */
namespace Meldanix.Core
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Utility;
    using Meldanix.Data.Legacy;
    using Meldanix;

    /// <exclude />
    public static class FileTypeToExtensionMimeTypeMap
    {
        /// <summary>
        /// The dictionary returned by the base mappings utility is changed in place, so entries
        /// from the database overwrite it.
        /// </summary>
        private static Dictionary<long, FileTypeToExtensionMimeType> initMap(string dataSourceName)
        {
            // First setup with the core mappings.  Database mapped fields will overwrite this
            // information when loaded below.
            Dictionary<long, FileTypeToExtensionMimeType> typeMappings =
                FileTypeMappingUtility.GetBaseFileTypeToExtensionMimeTypeMappings();

            // Initialize all FileTypes for the datasource
            FileTypeList fileTypeList = FileType.GetFileTypesForSystem(dataSourceName);

            foreach (FileType ft in fileTypeList)
            {
                // Defaults to ExtensionString.underscores; only a non-empty extension that
                // differs, ignoring case, from ExtensionString.questionmarks replaces it.
                string displayExt = ExtensionString.underscores;

                if (!String.IsNullOrEmpty(ft.Extension) && !ExtensionString.questionmarks.Equals(ft.Extension, StringComparison.OrdinalIgnoreCase))
                {
                    displayExt = ft.Extension;
                }

                FileTypeToExtensionMimeType tf2em = null;

                // For an ID with no base entry, displayExt fills both extension fields and
                // ft.MIMEType fills both MIME fields, even when that MIME type is blank.
                if (!typeMappings.TryGetValue(ft.ID, out tf2em))
                {
                    typeMappings.Add(ft.ID, new FileTypeToExtensionMimeType(ft.ID, displayExt,
                        ft.MIMEType, displayExt, ft.MIMEType));
                }
                else
                {
                    // An existing entry always gets both extensions overwritten, even when the
                    // value is the underscores default.
                    tf2em.FileExtension = displayExt;
                    tf2em.DisplayExtension = displayExt;
                    // A blank or whitespace MIME type leaves the base MIME values alone; for
                    // example a file type with extension "abc" and no MIME type gets "abc" twice
                    // but keeps the base MIME types.
                    if (!string.IsNullOrWhiteSpace(ft.MIMEType))
                    {
                        tf2em.DisplayMimeType = ft.MIMEType;
                        tf2em.MimeType = ft.MIMEType;
                    }
                }
            }
            return typeMappings;
        }

        /// <exclude />
        public static Dictionary<long, FileTypeToExtensionMimeType>
            GetFileTypeToExtensionMimeTypeMap(string dataSourceName)
        {
            // The delegate only hands the datasource name to initMap, which builds the whole
            // dictionary when the collection helper calls it.
            Dictionary<long, FileTypeToExtensionMimeType> fileMimeTypeCache = CoreUtility.GetDatasourceCollection(
                dataSourceName,
                delegate (string dsn)
                {
                    return initMap(dsn);
                },
                CacheKey.FileTypeToExtensionMimeType);

            return fileMimeTypeCache;
        }

        /// <exclude />
        public static FileTypeToExtensionMimeType GetFileTypeToExtensionMimeType
            (string dataSourceName, long fileTypeID)
        {
            // The datasource name is checked before any file type or map access.
            Meldanix.Common.Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");

            // Before doing anything, query the FileType to guarantee we are allowed 
            // to work with the FileType object
            FileType.GetFileTypesForSystem(dataSourceName);

            // The file type query above discards its result; the lookup itself uses only the map.
            FileTypeToExtensionMimeType fe = null;
            Dictionary<long, FileTypeToExtensionMimeType> fileExtensionMimeTypeMap =
                GetFileTypeToExtensionMimeTypeMap(dataSourceName);

            // Not sure this is ever possible, but ReSharper complains.
            if (fileExtensionMimeTypeMap == null)
            {
                // A null map becomes an ApplicationException rather than a null dereference.
                throw new ApplicationException(
                    "Unable to load the FileTypeXExtensionMimeType map");
            }

            // TryGetValue leaves fe null for an unknown ID, so callers get null rather than an
            // exception.
            fileExtensionMimeTypeMap.TryGetValue(fileTypeID, out fe);

            return fe;
        }

        /// <exclude />
        public static FileTypeToExtensionMimeType GetFileTypeToExtensionMimeType
            (string dataSourceName, FileTypes fileType)
        {
            // Convert.ToInt64 takes the enum's underlying number, so this overload shares the
            // numeric lookup above.
            return GetFileTypeToExtensionMimeType(dataSourceName, Convert.ToInt64(fileType));
        }
    }
}
