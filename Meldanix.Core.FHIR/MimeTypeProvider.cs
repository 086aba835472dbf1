using System.Linq;
using Meldanix.Common;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Represents a mime type providier that maps a FHIR mime type to a FHIR file extension and vise versa.
    /// </summary>
    public sealed class MimeTypeProvider : IMimeTypeProvider
    {
        /// <summary>
        /// Represents the mime type provider logger.
        /// </summary>
        private readonly Microsoft.Owin.Logging.ILogger _logger;

        /// <summary>
        /// The data source name.
        /// </summary>
        private readonly string _dataSourceName;

        /// <summary>
        /// Initializes a new instance of the <see cref="MimeTypeProvider" /> class.
        /// </summary>
        /// <param name="dataSource">
        /// Represents the source of data, commonly a database.
        /// </param>
        /// <param name="loggerFactory">
        /// Represents a factory for creating an instance of type
        /// <see cref="Microsoft.Owin.Logging.ILogger"/> that
        /// can be used to write debug logging messages.
        /// </param>
        public MimeTypeProvider(IDataSource dataSource, Microsoft.Owin.Logging.ILoggerFactory loggerFactory)
        {
            Guard.VerifyArgumentNotNull(dataSource, nameof(dataSource));
            
            // The provider keeps only the data source name, and the mime type and extension caches
            // are looked up with it.
            _dataSourceName = dataSource.Name;
            // A missing factory, or a factory that returns no logger, leaves _logger null, and the
            // guard that follows then throws, so a logger is required.
            _logger = loggerFactory?.Create(typeof(MimeTypeProvider).FullName);

            Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
        }

        /// <summary>
        /// Gets the mime type for the specified FHIR mime type identifier, <paramref name="id"/>, for the
        /// configured data source.
        /// An IMimeType is a mapping from a FHIR mime type to a FHIR file extension and a FHIR mime type.
        /// </summary>
        /// <param name="id">
        /// The FHIR mime type identifier.
        /// </param>
        public IMimeType FromID(long id)
        {
            // A miss is written to the debug log and returns null rather than throwing, so callers
            // must check the result for null.
            var fhirMimeType = FHIRMimeType.FromID(_dataSourceName, id);
            if (fhirMimeType == null)
            {
                _logger.WriteDebugFormattable($"Could not find mime type for ID: { id }.");
                return null;
            }

            return fromFHIRMimeType(fhirMimeType);
        }

        /// <summary>
        /// Gets an IMimeType for the specified FHIR mime type,
        /// <paramref name="mimeType"/>, for the configured data source.
        /// An IMimeType is a mapping from a FHIR mime type to a FHIR file extension and a FHIR mime type.
        /// </summary>
        /// <param name="mimeType">
        /// A string that reprsents a FHIR mime type.
        /// </param>
        public IMimeType GetImportMimeType(string mimeType)
        {
            // The lookup ignores case, and a null mime type string is passed straight to the cache
            // dictionary.
            var fhirMimeType = FHIRMimeType.GetMimeType(_dataSourceName, mimeType);
            if (fhirMimeType == null)
            {
                _logger.WriteDebugFormattable(
                    $"A match was not found for the mime type: { mimeType }.");
                return null;
            }

            return fromFHIRMimeType(fhirMimeType);
        }

        /// <summary>
        /// Gets an IMimeType using the specified FHIR mime type,
        /// <paramref name="fhirMimeType"/>, for the configured data source.
        /// An IMimeType is a mapping from a FHIR mime type to a FHIR file extension and a FHIR mime type.
        /// </summary>
        /// <param name="fhirMimeType">
        /// The FHIR mime type object.
        /// </param>
        private IMimeType fromFHIRMimeType(FHIRMimeType fhirMimeType)
        {
            // A mime type is only usable if it also has an extension mapping; one with no mapping
            // is reported to callers as not found, just as an unknown mime type is.
            var fileExtension = FHIRMimeTypeXFileExtension.FromID(_dataSourceName, fhirMimeType.ID);
            if (fileExtension == null)
            {
                _logger.WriteDebugFormattable(
                    $"File extension mapping to mime type: { fhirMimeType.MimeType } was not found.");
                return null;
            }

            // The MimeType constructor throws if the stored ID or file type is not positive, or if
            // the name or extension is blank.
            return new MimeType(fhirMimeType.ID, fhirMimeType.MimeType, fhirMimeType.FileTypeID, fileExtension.FileExtension);
        }
    }
}
