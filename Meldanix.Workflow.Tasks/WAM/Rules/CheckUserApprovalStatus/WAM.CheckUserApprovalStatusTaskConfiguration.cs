/*
 * Holds the settings for a task that checks the approval status of users: an approval process, a
 * status, where the users come from, a keyword type and a property name. It maps these to and from
 * Studio ITaskConfiguration keys. Reading overwrites a property only when its key is present, and
 * casts the enums back from stored longs. Writing always stores Status and UserFromType as longs.
 * It stores ProcessID and KeywordTypeID as typed IItemIDs only when they are non-zero, and
 * PropertyName only when it is not blank.
 */
using System;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WAM;

namespace Meldanix.Workflow.Tasks.WAM.Rules.CheckUserApprovalStatus {
    /// <summary>
    /// Configuration class for Read Approval User Status task
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase {
        /// <summary>
        /// These key names are shared by both conversion methods and must stay identical in each.
        /// </summary>
        private static class TaskConfigurationConstants {
            public const string ProcessID = "ProcessID";
            public const string Status = "Status";
            public const string UserFromType = "UserFromType";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string PropertyName = "PropertyName"; 
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public TaskConfiguration() { }

        /// <summary>
        /// Process ID
        /// </summary>
        public long ProcessID {
            get { return _processID; }
            set {
                SetField(ref _processID, value);
            }
        }
        private long _processID;

        /// <summary>
        /// Status
        /// </summary>
        public ApprovalStatusType Status
        {
            get { return _status; }
            set
            {
                SetField(ref _status, value);
            }
        }

        private ApprovalStatusType _status;

        /// <summary>
        /// Users to act on
        /// </summary>
        public ApprovalUserFromType UserFromType
        {
            get { return _userFromType; }
            set
            {
                SetField(ref _userFromType, value);
            }
        }

        private ApprovalUserFromType _userFromType;

        /// <summary>
        /// Keyword ID
        /// </summary>
        public long KeywordTypeID {
            get { return _keywordTypeID; }
            set {
                SetField(ref _keywordTypeID, value);
            }
        }
        private long _keywordTypeID;

        /// <summary>
        /// Property Name
        /// </summary>
        public string PropertyName {
            get { return _propertyName; }
            set {
                SetField(ref _propertyName, value);
            }
        }
        private string _propertyName;

        /// <summary>
        /// Convert from ITaskConfiguration retrieved from Studio
        /// </summary>
        /// <param name="ctx">Task configuration serialization context</param>
        /// <param name="configuration">Task configuration instance</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            IItemID processID;
            if (configuration.TryGetValue(TaskConfigurationConstants.ProcessID, out processID)) {
                ProcessID = processID.ID;
            }

            long statusVal;
            // There is no fallback here: a missing Status keeps its current value, which on a new
            // instance is the enum's zero value.
            if (configuration.TryGetValue(TaskConfigurationConstants.Status, out statusVal))
            {
                Status = (ApprovalStatusType)statusVal;
            }

            long userFromTypeVal;
            // UserFromType is read the same way, as a long cast to ApprovalUserFromType, mirroring
            // the cast in the write method.
            if (configuration.TryGetValue(TaskConfigurationConstants.UserFromType, out userFromTypeVal))
            {
                UserFromType = (ApprovalUserFromType)userFromTypeVal;
            }

            IItemID keywordTypeID;
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out keywordTypeID)) {
                // Only the numeric ID is kept; the write method tags it again as a KeywordType
                // item ID.
                KeywordTypeID = keywordTypeID.ID;
            }

            string propertyName;
            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out propertyName)) {
                PropertyName = propertyName;
            }
        }

        /// <summary>
        /// Convert to ITaskConfiguration that will be saved in Studio
        /// </summary>
        /// <param name="ctx">Task configuration serialization context</param>
        /// <param name="configuration">Task configuration instance</param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            if (ProcessID != 0) {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.Create(IDType.WFApprovalProcess, ProcessID));
            }            

            // Status and UserFromType are written unconditionally, including when they hold the
            // enum's zero value, so a round trip always restores them.
            configuration.Set(TaskConfigurationConstants.Status, (long)Status);

            configuration.Set(TaskConfigurationConstants.UserFromType, (long)UserFromType);

            // A KeywordTypeID of zero means none was chosen and is not saved, so the next read
            // leaves the property unchanged.
            if (KeywordTypeID != 0) {
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            }

            // A null, empty or whitespace PropertyName is left out of the saved configuration.
            if (!string.IsNullOrWhiteSpace(PropertyName)) {
                configuration.Set(TaskConfigurationConstants.PropertyName, PropertyName);
            }
        }
    }
}
