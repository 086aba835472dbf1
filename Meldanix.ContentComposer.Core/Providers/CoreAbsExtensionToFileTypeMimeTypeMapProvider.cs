/*
 * Builds a map from file extension to file type and MIME type details for a data source, wrapping
 * each core entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.ContentComposer.Core.Wrappers;

namespace Meldanix.ContentComposer.Core.Providers{
    public class CoreAbsExtensionToFileTypeMimeTypeMapProvider : ICoreAbsExtensionToFileTypeMimeTypeMapProvider{
        public Dictionary<string, ICoreAbsExtensionToFileTypeMimeType> GetExtensionToFileTypeMimeTypeMap(string dataSourceName) {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
            // Keys compare case-insensitively, so "PDF" and "pdf" find the same entry; if the core
            // map holds two keys differing only in case, ToDictionary throws ArgumentException.
            return Meldanix.Core.ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(dataSourceName).ToDictionary(kvp => kvp.Key, kvp => (ICoreAbsExtensionToFileTypeMimeType)new CoreAbsExtensionToFileTypeMimeType(kvp.Value), StringComparer.InvariantCultureIgnoreCase);
        }
    }
}
