/*
 * Converts a document through the placeholder rendition handler's local conversion. It builds a
 * conversion document adapter, looks up the conversion disk group's type and record from the disk
 * group number, and passes all three to ConvertLocally.
 */
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.F3;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class LocalF3ConversionExecutor : IF3ConversionExecutor
    {
        private readonly PlaceholderRenditionHandler _placeholderRenditionHandler;
        private readonly ConversionDocumentAdapterFactory _conversionDocumentAdapterFactory;
        private readonly F3DiskGroupInfoProvider _diskgroupInfoProvider;

        public LocalF3ConversionExecutor(
            PlaceholderRenditionHandler placeholderRenditionHandler,
            ConversionDocumentAdapterFactory conversionDocumentAdapterFactory,
            F3DiskGroupInfoProvider diskgroupInfoProvider)
        {
            _placeholderRenditionHandler = placeholderRenditionHandler;
            _conversionDocumentAdapterFactory = conversionDocumentAdapterFactory;
            _diskgroupInfoProvider = diskgroupInfoProvider;
        }

        public bool ProcessDocumentConversion(ConversionDocumentInfo conversionDocumentInfo)
        {
            ConversionDocumentAdapter conversionDocument = _conversionDocumentAdapterFactory.GetConversionDocumentAdapter(conversionDocumentInfo);
            // The type and the diskgroup record both come from the same ConversionDiskGroupNum, so
            // they describe the same disk group.
            ConversionDiskGroupType dgType = _diskgroupInfoProvider.DetermineConversionDGType(conversionDocumentInfo.ConversionDiskGroupNum);
            Diskgroup diskgroup = _diskgroupInfoProvider.GetConversionDiskgroup(conversionDocumentInfo.ConversionDiskGroupNum);

            // The handler's boolean result is returned unchanged.
            return _placeholderRenditionHandler.ConvertLocally(conversionDocument, dgType, diskgroup);
        }
    }
}
