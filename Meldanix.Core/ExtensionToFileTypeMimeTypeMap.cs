/*
 * Builds and serves lookup tables, one set per data source, that link file extensions, file type
 * IDs and MIME types. initMap starts from the base extension mappings and adds each system file
 * type whose extension is not yet present. GetExtensionToFileTypeMimeTypeMap and the
 * three-argument lookup both get that map from CoreUtility.GetDatasourceCollection under
 * CacheKey.ExtensionToFileTypeMimeType, using the same builder. The two reverse maps, MIME type to
 * file types and MIME type to extensions, are built from that extension map under their own cache
 * keys, so building either one first builds the extension map. The extension lookup can substitute
 * the media-streaming file type ID when the document type asks for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Utility;

namespace Meldanix.Core
{
    public static class ExtensionToFileTypeMimeTypeMap
    {
        /// <summary>
        /// Entries from the base mappings take precedence: a system file type is added only when
        /// its extension key is not yet present. Among system file types that share an extension,
        /// the first one listed wins. The returned dictionary is the one the base mappings
        /// supplied, so its key comparer, and with it case sensitivity, comes from there.
        /// </summary>
        private static Dictionary<String, ExtensionToFileTypeMimeType> initMap(string dataSourceName)
        {
            Dictionary<string, ExtensionToFileTypeMimeType> map = FileTypeMappingUtility.GetBaseExtensionToFileTypeMimeTypeMappings();

            // We only really need the ability to do a lookup of things in our system
            // as the above mappings are all 1 off mappings
            FileTypeList fileTypes = FileType.GetFileTypesForSystem(dataSourceName);
            // Each system file type's extension loses one leading dot before it is used as a key,
            // so ".pdf" is keyed as "pdf" and ".tar.gz" as "tar.gz". This matches how
            // GetFileTypeToExtensionMimeType strips its input.
            foreach (FileType fileType in fileTypes)
            {
                // We don't care about extensions that are question marks or null etc
                // because these are used to indicate DBO types and NULL Types
                // So dont put them into this map!
                string extension = fileType.Extension != null && fileType.Extension.StartsWith(".")
                    ? fileType.Extension.Substring(1)
                    : fileType.Extension;

                // Null or empty extensions and the question-mark marker (compared ignoring case)
                // are skipped. Without the ContainsKey check, Add would throw ArgumentException on
                // a repeated key.
                if (!String.IsNullOrEmpty(extension) &&
                    !ExtensionString.questionmarks.Equals(extension, StringComparison.OrdinalIgnoreCase) &&
                    !map.ContainsKey(extension))
                {
                    // The entry keeps the file type's MIME type even when it is empty; the reverse
                    // maps below skip blank MIME types.
                    map.Add(extension, new ExtensionToFileTypeMimeType(extension, fileType.ID, fileType.MIMEType));
                }
            }

            return map;
        }

        /// <summary>
        /// Returns the object GetDatasourceCollection holds for this data source under
        /// CacheKey.ExtensionToFileTypeMimeType, built by initMap when needed. The MIME-type maps
        /// below are derived from it.
        /// </summary>
        public static Dictionary<string, ExtensionToFileTypeMimeType> GetExtensionToFileTypeMimeTypeMap(string dataSourceName)
        {
            Dictionary<string, ExtensionToFileTypeMimeType> map =
                                             (Dictionary<string, ExtensionToFileTypeMimeType>)CoreUtility.GetDatasourceCollection(
                                                 dataSourceName,
                                                 delegate(string dsn) { return initMap(dsn); },
                                                 CacheKey.ExtensionToFileTypeMimeType);

            return map;
        }

        /// <summary>
        ///  Gets the filetype data for an extension
        ///  or returns null if one isnt found
        /// </summary>
        /// <param name="extension">Extension to look up (".pdf", "*.tiff" etc)</param>
        /// <returns>The filetype data</returns>
        public static ExtensionToFileTypeMimeType GetFileTypeToExtensionMimeType(string dataSourceName, string extension)
        {
            // With no document type, the media-streaming substitution never applies, so the result
            // is the mapped entry or null.
            return GetFileTypeToExtensionMimeType(dataSourceName, extension, null);
        }

        /// <summary>
        ///  Gets the filetype data for an extension
        ///  or returns null if one isnt found
        /// </summary>
        /// <param name="extension">Extension to look up (".pdf", "*.tiff" etc)</param>
        /// <returns>The filetype data</returns>
        public static ExtensionToFileTypeMimeType GetFileTypeToExtensionMimeType(
            string dataSourceName, 
            string extension,
            DocumentType documentType)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");

            // One leading dot is removed so that ".pdf" and "pdf" find the same key, because
            // initMap stores keys without the dot.
            if (!String.IsNullOrEmpty(extension) && extension.StartsWith("."))
            {
                extension = extension.Substring(1);
            }

            ExtensionToFileTypeMimeType map = null;
            // Uses the same cache key and builder as GetExtensionToFileTypeMimeTypeMap, so both
            // read one map.
            IDictionary<String, ExtensionToFileTypeMimeType> serverMap = 
                                       (IDictionary<String, ExtensionToFileTypeMimeType>)CoreUtility.GetDatasourceCollection(
                                           dataSourceName,
                                           delegate(string dsn) { return initMap(dsn); },
                                           CacheKey.ExtensionToFileTypeMimeType);

            // A null collection is reported as an ApplicationException instead of failing later at
            // the lookup.
            if (serverMap == null)
            {
                throw new ApplicationException("Unable to load the ExtensionXFileTypeMimeType map");
            }

            // TryGetValue leaves map null when the extension is unmapped; that null is returned
            // unless the media-streaming case below applies.
            serverMap.TryGetValue(extension, out map);
            // Substitution needs all three conditions: a document type, a FileTypeID of
            // MEDIA_STREAMING on it, and an extension from the supported video list. For example,
            // a media-streaming document type with "MP4" yields FileTypeID MEDIA_STREAMING, while
            // with "pdf" it yields the plain mapped entry.
            if (documentType != null &&
                isMediaStreamType(documentType) &&
                isSupportedMediaStreamTypeExtension(extension))
            {
                if (map != null)
                {
                    // A new object is built instead of changing the mapped entry, so the shared
                    // map keeps its original ID. The extension and MIME type are carried over.
                    map = new ExtensionToFileTypeMimeType(map.Extension, (long)FileTypes.MEDIA_STREAMING, map.MimeType);
                }
                else
                {
                    // An unmapped but supported extension still gets a result, with empty
                    // extension and MIME type, so callers receive the media-streaming ID instead
                    // of null.
                    map = new ExtensionToFileTypeMimeType(
                            string.Empty,
                            (long)FileTypes.MEDIA_STREAMING,
                            string.Empty);
                }
            }
        

            return map;
        }

        private static bool isMediaStreamType(DocumentType documentType)
        {
            return documentType.FileTypeID.Equals((long) FileTypes.MEDIA_STREAMING);
        }

        private static bool isSupportedMediaStreamTypeExtension(string extension)
        {
            // Lower-casing with the invariant culture makes the check ignore case, so "MOV" and
            // "mov" both match. The extension must already be stripped of its dot: ".mov" matches
            // nothing.
            switch (extension.ToLowerInvariant())
            {
                case "avi":
                case "3gp":
                case "3g2":
                case "flv":
                case "m2ts":
                case "m4v":
                case "mov":
                case "mp4":
                case "mpeg":
                case "avchd":
                case "mts":
                case "mkv":
                case "ogg":
                case "webm":
                case "wmv":
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Looks the MIME type up in a map held under CacheKey.MimeTypeToFileTypesCache whose keys
        /// ignore case, so "Application/PDF" finds "application/pdf". A found set is returned as
        /// the stored instance, not a copy; an unknown MIME type gives an empty sequence, not null.
        /// </summary>
        public static IEnumerable<FileType> GetFileTypesForMimeType(
            string dataSourceName, 
            string mimeType)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.StringIsNotNullOrWhitespace(mimeType, "mimeType");

            HashSet<FileType> fileTypes;
            Dictionary<string, HashSet<FileType>> map = CoreUtility.GetDatasourceCollection<Dictionary<string,HashSet<FileType>>>(dataSourceName, initMimeTypetoFileTypesMap, CacheKey.MimeTypeToFileTypesCache);

            if(map.TryGetValue(mimeType, out fileTypes))
            {
                return fileTypes;
            }

            return Enumerable.Empty<FileType>();
        }

        /// <summary>
        /// Groups the extension map's entries by MIME type, so several extensions sharing one MIME
        /// type add their file types to one set. Entries with a blank MIME type are skipped, and so
        /// are entries whose FileTypeID does not resolve to a FileType through FromID.
        /// </summary>
        private static Dictionary<string, HashSet<FileType>> initMimeTypetoFileTypesMap(string dataSourceName )
        {
            IDictionary<string, ExtensionToFileTypeMimeType> extensionToFileTypeMimeTypeMap = GetExtensionToFileTypeMimeTypeMap(dataSourceName);

            Dictionary<string, HashSet<FileType>> map = new Dictionary<string, HashSet<FileType>>(StringComparer.InvariantCultureIgnoreCase);
            foreach (ExtensionToFileTypeMimeType item in extensionToFileTypeMimeTypeMap.Values)
            {
                if(!string.IsNullOrWhiteSpace(item.MimeType))
                {
                    FileType fileType = FileType.FromID(dataSourceName, item.FileTypeID);
                    if(fileType != null)
                    {
                        HashSet<FileType> fileTypes;
                        // A set is created the first time a MIME type is seen; the set then
                        // ignores repeated adds of an equal FileType.
                        if(!map.TryGetValue( item.MimeType, out fileTypes ))
                        {
                            fileTypes = new HashSet<FileType>();
                            map.Add(item.MimeType, fileTypes);
                        }
                        fileTypes.Add( fileType );
                    }
                }
            }
            return map;
        }

        /// <summary>
        /// Follows the same pattern as GetFileTypesForMimeType but collects extensions, under
        /// CacheKey.MimeTypeToFileExtensionCache. MIME matching ignores case, and an unknown MIME
        /// type gives an empty sequence.
        /// </summary>
        public static IEnumerable<string> GetFileExtensionsForMimeType(string dataSourceName, string mimeType)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.StringIsNotNullOrWhitespace(mimeType, "mimeType");

            HashSet<string> fileExtensions;
            Dictionary<string, HashSet<string>> map = CoreUtility.GetDatasourceCollection<Dictionary<string, HashSet<string>>>(dataSourceName, initMimeType2FileExtensionMap, CacheKey.MimeTypeToFileExtensionCache);

            if (map.TryGetValue(mimeType, out fileExtensions))
            {
                return fileExtensions;
            }

            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Each entry with a non-blank MIME type adds its Extension to that MIME type's set. For
        /// example, entries "jpg" and "jpeg" that both carry "image/jpeg" give "image/jpeg" mapped
        /// to {"jpg", "jpeg"}. The extension sets ignore case, so extensions that differ only in
        /// case collapse into one.
        /// </summary>
        private static Dictionary<string, HashSet<string>> initMimeType2FileExtensionMap(string dataSourceName)
        {
            IDictionary<string, ExtensionToFileTypeMimeType> extensionToFileTypeMimeTypeMap = GetExtensionToFileTypeMimeTypeMap(dataSourceName);

            Dictionary<string, HashSet<string>> map = new Dictionary<string, HashSet<string>>(StringComparer.InvariantCultureIgnoreCase);
            foreach (ExtensionToFileTypeMimeType item in extensionToFileTypeMimeTypeMap.Values)
            {
                if (!string.IsNullOrWhiteSpace(item.MimeType))
                {
                    HashSet<string> fileExtensions;
                    if (!map.TryGetValue(item.MimeType, out fileExtensions))
                    {
                        fileExtensions = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
                        map.Add(item.MimeType, fileExtensions);
                    }
                    fileExtensions.Add(item.Extension);
                }
            }
            return map;
        }
    }
}
