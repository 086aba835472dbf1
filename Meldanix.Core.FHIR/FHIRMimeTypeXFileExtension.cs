using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.Core.FHIR.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Represents a FHIR mime type file extension. This file extension is stored as the FHIR mime type. This file extension association is used when matching a import object to a FHIR mime type <see cref="FHIRMimeType"/>.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("ID = {ID}", Name = "{FileExtension}")]
    public sealed class FHIRMimeTypeXFileExtension
    {
        /// <summary>
        /// The actual data object for this record
        /// </summary>
        private readonly Schema.fhirmimetypexfileext _dataObject;

        /// <summary>
        /// Gets or sets the unique identifier of this FHIR mime type record.
        /// </summary>
        public long ID {
            // ID holds the FHIR mime type number, so lookups through it match FHIRMimeType.ID and
            // at most one extension can apply to each mime type.
            get => _dataObject.fhirmimetypenum;
            set => _dataObject.fhirmimetypenum = value;
        }

        /// <summary>
        /// Gets or sets the file extension that will be stored as the mime type, <see cref="FHIRMimeType.MimeType"/> with the file type id, <see cref="FHIRMimeType.FileTypeID"/>.
        /// </summary>
        public string FileExtension {
            get => _dataObject.fileextension;
            set => _dataObject.fileextension = value;
        }

        /// <summary>
        /// Gets the flags that represents modifications to this FHIR mime type file extension mapping.
        /// </summary>
        private long Flags => _dataObject.flags;

        /// <summary>
        /// Initializes a new instance of the <see cref="FHIRMimeTypeXFileExtension"/> class.
        /// </summary>
        /// <param name="dataObject">
        /// The internal data object that will be used by this object.
        /// </param>
        public FHIRMimeTypeXFileExtension(Schema.fhirmimetypexfileext dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            _dataObject = dataObject;
        }

        /// <summary>
        /// Gets the file extension mapping for the FHIR mime type, <see cref="FHIRMimeType"/>, for the specified data source, <paramref name="dataSourceName"/>, and FHIR mime type identifier,
        /// <paramref name="id"/>.
        /// </summary>
        /// <param name="dataSourceName">
        /// Name of the data source.
        /// </param>
        /// <param name="id">
        /// The FHIR mime type identifier.
        /// </param>
        public static FHIRMimeTypeXFileExtension FromID(string dataSourceName, long id)
        {
            // A mime type with no extension mapping gives null.
            getCachedImportMimeTypeXFileExtensions(dataSourceName).TryGetValue(id, out var result);
            return result;
        }

        /// <summary>
        /// Gets the FHIR mime type file extension mappings from the cache of mappings for the specified datasource, <paramref name="dataSourceName"/>.
        /// </summary>
        /// <param name="dataSourceName">
        /// Name of the data source.
        /// </param>
        /// <returns></returns>
        private static IReadOnlyDictionary<long, FHIRMimeTypeXFileExtension> getCachedImportMimeTypeXFileExtensions(string dataSourceName)
        {
            // This cache is separate from the mime type cache, kept per data source under
            // CacheKey.FHIRMimeTypeFileExtensionList.
            return CoreUtility.GetDatasourceCollection<Dictionary<long, FHIRMimeTypeXFileExtension>>(dataSourceName,
                dsn =>
                {
                    var importDataAccess = new FHIRMimeTypeXFileExtensionDataAccess(dsn);
                    // Two mappings that share a mime type ID make ToDictionary throw, so the cache
                    // cannot be built for that data source.
                    return importDataAccess.GetImportMimeTypeXFileExtensions()
                        .ToDictionary(extension => extension.ID);
                },
                CacheKey.FHIRMimeTypeFileExtensionList);
        }
    }
}
