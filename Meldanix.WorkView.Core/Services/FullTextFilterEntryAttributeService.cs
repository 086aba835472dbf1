/*
 * Creates full-text filter entry attributes on demand. The IDataObjectHelper given at construction
 * must be non-null, and it is handed to every FullTextFilterEntryAttribute built, together with
 * the caller's localized strings, data source name and filter ID.
 */
using Meldanix.Common;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Core.FullText;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
    internal class FullTextFilterEntryAttributeService: IFullTextFilterEntryAttributeService
    {
        private readonly IDataObjectHelper _dataObjectHelper;
        public FullTextFilterEntryAttributeService(IDataObjectHelper dataObjectHelper)
        {
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            _dataObjectHelper = dataObjectHelper;
        }

        public IFilterEntryAttribute CreateInstance(string dataSourceName, ICoreAbsStrings coreAbsStrings, long filterID)
        {
            // The attribute's constructor takes the strings before the data source name, the
            // reverse of this method's parameter order.
            return new FullTextFilterEntryAttribute(_dataObjectHelper, coreAbsStrings, dataSourceName, filterID);
        }
    }
}
