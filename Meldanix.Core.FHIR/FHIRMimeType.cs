using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.Core.FHIR.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Represents a FHIR mime type.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("ID = {ID}", Name = "{MimeType}")]
    public sealed class FHIRMimeType
    {
        /// <summary>
        /// The actual data object for this record
        /// </summary>
        private readonly Schema.fhirmimetype _dataObject;

        /// <summary>
        /// Gets or sets the unique identifier of this FHIR mime type record.
        /// </summary>
        public long ID {
            get => _dataObject.fhirmimetypenum;
            set => _dataObject.fhirmimetypenum = value;
        }

        /// <summary>
        /// Gets or sets the FHIR mime type.
        /// </summary>
        public string MimeType {
            get => _dataObject.mimetype;
            set => _dataObject.mimetype = value;
        }

        /// <summary>
        /// Gets or sets the file type id. This is used to determine which file extension defined in <see cref="FHIRMimeTypeXFileExtension"/> maps to this FHIR mime type.
        /// </summary>
        public long FileTypeID {
            get => _dataObject.filetypenum;
            set => _dataObject.filetypenum = value;
        }

        /// <summary>
        /// Gets the flags that represents modifications to this FHIR mime type.
        /// </summary>
        private long Flags => _dataObject.flags;

        /// <summary>
        /// Gets the internal reference to the DataObject.
        /// </summary>
        internal Meldanix.Data.DataObject DataObject => _dataObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="FHIRMimeType"/> class.
        /// </summary>
        public FHIRMimeType(): this(new Schema.fhirmimetype())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FHIRMimeType"/> class.
        /// </summary>
        /// <param name="dataObject">
        /// The internal data object that will be used by this object.
        /// </param>
        public FHIRMimeType(Schema.fhirmimetype dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            _dataObject = dataObject;
        }

        /// <summary>
        /// Gets the FHIR mime type <see cref="FHIRMimeType"/> of the specified data source, <paramref name="dataSourceName"/>, and FHIR mime type, <paramref name="mimeType"/>.
        /// </summary>
        /// <param name="dataSourceName">
        /// Name of the data source.
        /// </param>
        /// <param name="mimeType">
        /// The mime type.
        /// </param>
        public static FHIRMimeType GetMimeType(string dataSourceName, string mimeType)
        {
            // An unknown mime type gives null rather than throwing, and the lookup ignores case,
            // so "Text/XML" and "text/xml" find the same entry.
            getCache(dataSourceName).MimeTypesByMimeType.TryGetValue(mimeType, out var result);
            return result;
        }

        /// <summary>
        /// Gets the FHIR mime type for the specified data source, <paramref name="dataSourceName"/>, and identifier, <paramref name="id"/>.
        /// </summary>
        /// <param name="dataSourceName">
        /// Name of the data source.
        /// </param>
        /// <param name="id">
        /// The FHIR mime type identifier.
        /// </param>
        public static FHIRMimeType FromID(string dataSourceName, long id)
        {
            // An unknown identifier gives null rather than throwing.
            getCache(dataSourceName).MimeTypesByID.TryGetValue(id, out var result);
            return result;
        }

        /// <summary>
        /// Gets the <see cref="MimeTypeCache"/> for the specified data source, <paramref name="dataSourceName"/>.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <returns></returns>
        private static MimeTypeCache getCache(string dataSourceName)
        {
            // There is one cache per data source name, stored under CacheKey.FHIRMimeTypeList, and the
            // loader is handed the data source name so it can load that source's rows.
            return CoreUtility.GetDatasourceCollection<MimeTypeCache>(dataSourceName,
                dsn =>
                {
                    var importDataAccess = new FHIRMimeTypeDataAccess(dsn);
                    return new MimeTypeCache(importDataAccess.GetMimeTypes());
                },
                CacheKey.FHIRMimeTypeList);
        }

        /// <summary>
        /// Represents a readonly mime type cache. It has two dictionaries, one to look up a mime type by its identifier, <see cref="FHIRMimeType.ID"/> and one to look up a mime type by its name <see cref="FHIRMimeType.MimeType"/>.
        /// </summary>
        private sealed class MimeTypeCache
        {
            /// <summary>
            /// Gets the dictionary of FHIR mime types with mime type as the key, <see cref="FHIRMimeType.MimeType"/>.
            /// </summary>
            public IReadOnlyDictionary<string, FHIRMimeType> MimeTypesByMimeType { get; }

            /// <summary>
            /// Gets the dictionary of FHIR mime types with the identifier as the key, <see cref="FHIRMimeType.ID"/>.
            /// </summary>
            public IReadOnlyDictionary<long, FHIRMimeType> MimeTypesByID { get; }

            /// <summary>
            /// Two keyed views are built over the same loaded set of mime types.
            /// </summary>
            public MimeTypeCache(IEnumerable<FHIRMimeType> mimeTypes)
            {
                // ToDictionary throws if two rows share a mime type that differs only by case, for
                // example "text/xml" and "TEXT/XML", so building the cache fails on such data. A
                // null mime type would throw as well.
                MimeTypesByMimeType = mimeTypes.ToDictionary(m => m.MimeType, m => m, StringComparer.OrdinalIgnoreCase);
                // ToDictionary also throws if two rows share an ID.
                MimeTypesByID = mimeTypes.ToDictionary(m => m.ID, m => m);
            }
        }
    }
}
