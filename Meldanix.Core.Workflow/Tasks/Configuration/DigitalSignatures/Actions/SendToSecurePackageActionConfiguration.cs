/*
 * Wraps a task configuration for the send-to-secure-package action and exposes its settings as
 * typed properties. Flags are read once in the constructor, so IsFromKeyword, IsFromProperty,
 * IsFromConstant and IncludeAutoNameString all test bits of that snapshot. KeywordTypeID,
 * PropertyValue and ConstantValue read the configuration again on every call.
 */
using System;

using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions
{
    internal class SendToSecurePackageActionConfiguration
    {
        private const string FLAGSPROPERTYNAME = "Flags";
        private const string KEYWORDTYPEIDPROPERTYNAME = "SaveToFileKeytypeID";
        private const string PROPERTYNAME = "SaveToFileProperty";
        private const string CONSTVALUE = "SaveToFileConstValue";
        private const string INCLUDEAUTONAMESTRING = "IncludeAutoNameString";

        private ITaskConfiguration _configuration;
        /// <summary>
        /// Snapshot of the Flags value, set only by the constructor.
        /// </summary>
        private long _flags;

        public SendToSecurePackageActionConfiguration(ITaskConfiguration configuration)
        {
            _configuration = configuration;
            configuration.TryGetValue(FLAGSPROPERTYNAME, out _flags);
        }

        /// <summary>
        /// Each source property checks its own flag on its own, and nothing here requires that only
        /// one of them is set.
        /// </summary>
        public bool IsFromKeyword
        {
            get
            {
                return FlagUtility.IsFlagSet(_flags, SendToSecurePackageActionFlags.Keyword);
            }
        }

        public bool IsFromProperty
        {
            get
            {
                return FlagUtility.IsFlagSet(_flags, SendToSecurePackageActionFlags.Property);
            }
        }

        public bool IsFromConstant
        {
            get
            {
                return FlagUtility.IsFlagSet(_flags, SendToSecurePackageActionFlags.Constant);             
            }
        }

        public bool IncludeAutoNameString
        {
            get
            {
                return FlagUtility.IsFlagSet(_flags, SendToSecurePackageActionFlags.IncludeAutoNameString);
            }
        }

        /// <summary>
        /// Returns the stored item's DatabaseID, or 0 when the key is absent, so 0 means no keyword
        /// type is configured.
        /// </summary>
        public long KeywordTypeID
        {
            get
            {
                ItemID keywordTypeItemID = null;
                if (_configuration.TryGetValue(KEYWORDTYPEIDPROPERTYNAME, out keywordTypeItemID))
                {
                    return keywordTypeItemID.DatabaseID;
                }
                return 0;
            }
        }

        public string PropertyValue
        {
            get
            {
                string value = string.Empty;
                // The result is whatever TryGetValue assigns to the out parameter, whether or not
                // the key is found.
                _configuration.TryGetValue(PROPERTYNAME, out value);
                return value;
            }
        }

        public string ConstantValue
        {
            get
            {
                string value = string.Empty;
                // Reads the constant text the same way as PropertyValue, under its own key.
                _configuration.TryGetValue(CONSTVALUE, out value);
                return value;
            }
        }
    }
}
