/*
 * Converts a document on demand when its revisions point at conversion disk groups, then reloads
 * the revisions so callers see the stored results.
 */
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Adapters;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    public class F3AdHocConversionService
    {
        private readonly ConversionStatusChecker _conversionStatusChecker;
        private readonly RevisionLoader _revisionLoader;
        private readonly IF3ConversionExecutorFactory _f3ConversionExecutorFactory;

        internal F3AdHocConversionService(ConversionStatusChecker conversionStatusChecker, RevisionLoader revisionLoader, IF3ConversionExecutorFactory f3ConversionExecutorFactory)
        {
            _conversionStatusChecker = conversionStatusChecker;
            _revisionLoader = revisionLoader;
            _f3ConversionExecutorFactory = f3ConversionExecutorFactory;
        }

        internal RevisionList PerformConversion(Document document, RevisionList revisions, bool loadMinimalRevisionInformation)
        {
            var conversionStatus = _conversionStatusChecker.GetConversionStatus(new F3RevisionListAdapter(revisions));
            if (!conversionStatus.F3ConversionRequired)
            {
                return revisions;
            }

            // A minimal revision list is replaced by a full one before conversion, so the
            // conversion document info gets complete revision data.
            if (loadMinimalRevisionInformation)
            {
                revisions = _revisionLoader.LoadRevisions(document, loadMinimalRevisionInformation: false);
            }

            // Each .Value read throws InvalidOperationException if it is null. Both status
            // factories that require conversion set these fields.
            var documentInfo = new ConversionDocumentInfo(document, revisions, conversionStatus.ConversionDiskGroupNum.Value, conversionStatus.OnlyNeedsFiles.Value);
            if (_f3ConversionExecutorFactory.GetF3ConversionExecutor().ProcessDocumentConversion(documentInfo))
            {
                // The reload uses the caller's original flag. If conversion reports failure, the
                // full list loaded above is returned even when minimal data was requested.
                revisions = _revisionLoader.LoadRevisions(document, loadMinimalRevisionInformation);
            }

            return revisions;
        }

    }
}
