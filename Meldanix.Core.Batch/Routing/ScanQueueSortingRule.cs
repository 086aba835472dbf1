using Meldanix.Common.Core;
using Meldanix.Core.Data;
using FenteLor;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Represents a rule for placing a document in a particular scan queue. The rules around
    /// ordering.
    /// </summary>
    public class ScanQueueSortingRule : CoreDataObjectContainerSessionBased<sqredirectrule>
    {
        public ScanQueueSortingRule(sqredirectrule dataObject)
            : base(dataObject)
        {
        }
        public ScanQueueSortingRule()
            : base()
        {
        }
        /// <summary>
        /// The numeric sequence value for this rule.
        /// </summary>
        public long SequenceNumber
        {
            get
            {
                return dataObject.seqnum;
            }
        }

        /// <summary>
        /// The document type or keyword type to check the keyword value change.
        /// </summary>
        public long DocTypeOrKeywordTypeID
        {
            get
            {
                return dataObject.keytypenum;
            }
        }

        /// <summary>
        ///  The value of the keyword
        /// </summary>
        public string KeywordValue
        {
            get
            {
                return dataObject.keyvaluechar;
            }
        }

        /// <summary>
        ///  KeyKeyType.NoKey / KeyKeyType.KeywordValue / KeyKeyType.DocumentType
        /// </summary>
        public ScanQueueSortingKeyKeyType Keytype
        {
            get
            {
                // The stored key type number is cast to the enum without a range check.
                return (ScanQueueSortingKeyKeyType)dataObject.keykeytype;
            }
        }

        /// <summary>
        ///  KeyConditionalOperator.NoCondition / KeyConditionalOperator.Equal /KeyConditionalOperator.NotEqual / KeyConditionalOperator.Contains / KeyConditionalOperator.StartsWith / KeyConditionalOperator.EndsWith / KeyConditionalOperator.Between / or KeyConditionalOperator.NotNull
        /// </summary>
        public KeywordConditionalOperator ConditionalOperator
        {
            get
            {
                // The flags column holds the conditional operator.
                return (KeywordConditionalOperator)dataObject.flags;
            }
        }

        /// <summary>
        /// Creates the objects needed for evaluation of KEYMASTER scan queue redirects.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="sourceScanQueueID">ID of the scan queue in which the documents are currently.</param>
        /// <param name="targetScanQueueID">ID of the scan queue to which the documents should potentially be redirected to.</param>
        /// <param name="sortingType">Flags that indicate the ordering of the rules.</param>
        /// <returns>An enumerable of ScanQueueSortingRule objects.</returns>
        public static ScanQueueSortingRuleList GetScanQueueSortingRules(
            Session session,
            long sourceScanQueueID,
            long targetScanQueueID,
            ScanQueueSortingFlags sortingType)
        {
            // Both the filtering and the order of the rules are decided by the data access service
            // for the given source, target and sorting flags.
            return ScanQueueDataAccessRegistry
                .Instance
                .GetService()
                .Create(session)
                .GetScanQueueSortingRules(sourceScanQueueID, targetScanQueueID, sortingType);
        }
    }

}
