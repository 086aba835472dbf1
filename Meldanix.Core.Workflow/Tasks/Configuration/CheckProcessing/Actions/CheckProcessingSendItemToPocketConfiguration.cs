/*
 * Gives typed, read-only access to a send-item-to-pocket task configuration. The constructor keeps
 * the configuration and copies the "Flags" long once, so the three IsFrom properties test bits of
 * that copy and never see later changes to Flags. The keyword type, pocket and constant values are
 * looked up again from the stored configuration on every get.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.CheckProcessing.Actions
{
    /// <summary>
    /// This is a read-only implementation of Check Processing SendItemToPocket action's task configuration.
    /// </summary>
    internal class CheckProcessingSendItemToPocketConfiguration
    {
        private const string FLAGSPROPERTYNAME = "Flags";
        private const string KEYWORDTYPEIDPROPERTYNAME = "CheckProcessing.SendItemToPocket.KeywordTypeID";
        private const string PROPERTYNAME = "SendItemToPocketProperty";
        private const string CONSTVALUE = "CheckProcessing.SendItemToPocket.ConstantValue";


        private Meldanix.Workflow.Tasks.ITaskConfiguration _configuration;
        public CheckProcessingSendItemToPocketConfiguration(Meldanix.Workflow.Tasks.ITaskConfiguration configuration)
        {
            _configuration = configuration;
            // Writes straight into the _flags field. The returned bool is ignored, so the field
            // holds whatever TryGetValue assigns.
            configuration.TryGetValue(FLAGSPROPERTYNAME, out _flags);
        }

        private long _flags;

        public bool IsFromKeyword
        {
            // Each source property tests its own CheckProcessingActionFlags bit independently, so
            // nothing here stops more than one of them from being true at once.
            get { return FlagUtility.IsFlagSet(_flags, CheckProcessingActionFlags.Keyword); }
        }

        public bool IsFromProperty
        {
            get { return FlagUtility.IsFlagSet(_flags, CheckProcessingActionFlags.Property); }
        }

        public bool IsFromConstant
        {
            get { return FlagUtility.IsFlagSet(_flags, CheckProcessingActionFlags.Constant); }
        }

        public long KeywordTypeID
        {
            get
            {
                // The variable stays null unless the lookup succeeds, and DatabaseID is read only
                // inside that branch.
                ItemID keywordTypeID = null;
                if (_configuration.TryGetValue(KEYWORDTYPEIDPROPERTYNAME, out keywordTypeID))
                {
                    return keywordTypeID.DatabaseID;
                }
                // A missing keyword type ID is reported as 0 rather than as an exception.
                return 0;//Unassigned.Value
            }
        }

        public string PocketValue
        {
            get
            {
                string value = string.Empty;
                // Because value is passed as out, the empty-string initializer is always replaced
                // by what TryGetValue assigns, whether or not the key exists.
                _configuration.TryGetValue(PROPERTYNAME, out value);
                return value;
            }
        }

        public string ConstantValue
        {
            get
            {
                string value = string.Empty;
                // Same lookup pattern as PocketValue: the getter returns whatever the out argument
                // receives, found or not.
                _configuration.TryGetValue(CONSTVALUE, out value);
                return value;
            }
        }
    }
}
