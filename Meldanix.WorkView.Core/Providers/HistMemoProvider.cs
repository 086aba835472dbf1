/*
 * Reads a history memo record through data access and returns a new HistMemo whose memo text is
 * decrypted when the attribute is an encrypted memo type. Nothing is cached, so no cache keys are
 * reported for clearing.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Providers
{
    class HistMemoProvider : ProviderBase, IHistMemoProvider
    {
        private readonly IHistMemoDataAccess _historyMemoDataAccess;
        private readonly IAttributeEncryptionService _attributeEncryptionService;

        /// <summary>
        /// Only the cache provider is passed to the base; the data access and encryption service
        /// are null-checked before being stored.
        /// </summary>
        public HistMemoProvider(IDataSourceCacheProvider dataSourceCacheProvider, IHistMemoDataAccess historyMemoDataAccess, IDataObjectHelper dataObjectHelper, IAttributeEncryptionService attributeEncryptionService)
            : base(dataSourceCacheProvider)
        {
            Common.Guard.VerifyArgumentNotNull(historyMemoDataAccess, nameof(historyMemoDataAccess));
            Common.Guard.VerifyArgumentNotNull(attributeEncryptionService, nameof(attributeEncryptionService));
            _historyMemoDataAccess = historyMemoDataAccess;
            _attributeEncryptionService = attributeEncryptionService;
        }

        protected override IEnumerable<string> CacheKeysToClear()
        {
            return Enumerable.Empty<string>();
        }

        private IHistMemo getRawMemoHistory(string dataSourceName, long histMemoId)
        {
            return _historyMemoDataAccess.GetHistoryMemo(dataSourceName, histMemoId);
        }

        /// <summary>
        /// Returns null when no record exists. Decryption happens only for an EncryptedMemo
        /// attribute with non-empty memo text, and the decrypted value is written into the data
        /// object from GetDataObjectCopy, from which the returned HistMemo is built. Any other
        /// attribute type passes the memo through unchanged.
        /// </summary>
        public IHistMemo GetDecryptedMemoHistory(string dataSourceName, long histMemoId, IAttribute attribute)
        {
            IHistMemo historyMemo = getRawMemoHistory(dataSourceName, histMemoId);
            if (historyMemo == null)
            {
                return null;
            }

            var haveHist = historyMemo.GetDataObjectCopy();
            if (attribute.Type == AttributeType.EncryptedMemo && !string.IsNullOrEmpty(haveHist.memo))
            {
                haveHist.memo = _attributeEncryptionService.DecryptAttributeValue(attribute, historyMemo.Memo);
            }
            return new HistMemo(dataSourceName, haveHist);
        }
    }
}
