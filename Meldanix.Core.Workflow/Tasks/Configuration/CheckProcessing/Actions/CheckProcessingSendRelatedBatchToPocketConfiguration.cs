/*
 * Gives typed, read-only access to a send-related-batch-to-pocket task configuration. Flags are
 * copied once in the constructor and tested as bits by the three IsFrom properties. The keyword
 * type, pocket, account and constant values are read from the kept configuration each time a
 * getter runs. The class mirrors the send-item reader but adds an account value stored under its
 * own key.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.CheckProcessing.Actions
{
    /// <summary>
    /// This is a read-only implementation of Check Processing SendRelatedBatchToPocket action's task configuration.
    /// </summary>
    internal class CheckProcessingSendRelatedBatchToPocketConfiguration
    {
        private const string FLAGSPROPERTYNAME = "Flags";
        private const string KEYWORDTYPEIDPROPERTYNAME = "CheckProcessing.SendRelatedBatchToPocket.KeywordTypeID";
        private const string PROPERTYNAME = "SendRelatedBatchToPocketProperty";
        /// <summary>
        /// This key holds the account text that AccountValue returns, separate from the pocket key
        /// above.
        /// </summary>
        private const string PROPERTYNAME1 = "RelatedBatchAccountProperty";
        private const string CONSTVALUE = "CheckProcessing.SendRelatedBatchToPocket.ConstantValue";


        private Meldanix.Workflow.Tasks.ITaskConfiguration _configuration;
        public CheckProcessingSendRelatedBatchToPocketConfiguration(Meldanix.Workflow.Tasks.ITaskConfiguration configuration)
        {
            _configuration = configuration;
            // The out argument fills the _flags field directly and the bool result is discarded,
            // so later flag tests use whatever value was assigned here.
            configuration.TryGetValue(FLAGSPROPERTYNAME, out _flags);
        }

        private long _flags;

        public bool IsFromKeyword
        {
            get { return FlagUtility.IsFlagSet(_flags, CheckProcessingActionFlags.Keyword); }
        }

        public bool IsFromProperty
        {
            get { return FlagUtility.IsFlagSet(_flags, CheckProcessingActionFlags.Property); }
        }

        /// <summary>
        /// All three sources are tested independently against the same copied flags, so several of
        /// them can report true together.
        /// </summary>
        public bool IsFromConstant
        {
            get { return FlagUtility.IsFlagSet(_flags, CheckProcessingActionFlags.Constant); }
        }

        public long KeywordTypeID
        {
            get
            {
                // The getter dereferences DatabaseID only after a successful lookup, so the null
                // initializer is never dereferenced.
                ItemID keywordTypeID = null;
                if (_configuration.TryGetValue(KEYWORDTYPEIDPROPERTYNAME, out keywordTypeID))
                {
                    return keywordTypeID.DatabaseID;
                }
                // The getter falls back to 0 when no keyword type ID is configured.
                return 0;//Unassigned.Value
            }
        }

        public string PocketValue
        {
            get
            {
                string value = string.Empty;
                // The out argument replaces the empty-string initializer whatever TryGetValue
                // finds, so the getter returns exactly what that call assigns.
                _configuration.TryGetValue(PROPERTYNAME, out value);
                return value;
            }
        }

        public string AccountValue
        {
            get
            {
                string value = string.Empty;
                // Same out-argument lookup as PocketValue, but using the account key.
                _configuration.TryGetValue(PROPERTYNAME1, out value);
                return value;
            }
        }

        public string ConstantValue
        {
            get
            {
                string value = string.Empty;
                _configuration.TryGetValue(CONSTVALUE, out value);
                return value;
            }
        }
    }
}
