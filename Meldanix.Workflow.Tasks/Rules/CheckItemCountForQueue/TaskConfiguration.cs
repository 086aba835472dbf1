/*
 * Holds the settings of a rule that checks how many items a workflow queue holds, and moves them
 * between two stores: the rule table and its named settings through ReadOverride and
 * WriteOverride, and the Studio API configuration object through the two convert overrides. The
 * queue ID and operator live in table columns, while the count and what-to-count live in named
 * settings. CountType decides which extra value travels with them: an assignee for eDocuments, or
 * a keyword type for eDocumentsByKeywordValue. The table store keeps "no assignee" as 0, while
 * ReadOverride turns it into -1 in AssigneeID and WriteOverride turns -1 back into 0.
 * ConvertFromStudioTaskConfigurationOverride overwrites only the properties whose keys are
 * present, so the rest keep their prior values.
 */
using System;

using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.CheckItemCountForQueue
{
    /// <summary>
    /// Stores task configuration information.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region TaskConfigurationConstants

        /// <summary>
        /// Constants that specify strings that are used to serialize and deserialize the task configuration settings for rule tasks.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            /// <summary>
            /// These keys are used only with the Studio configuration object; the table store uses
            /// its own setting names such as "Count" and "WhatToCount".
            /// </summary>
            public const string QueueID = "QueueID";
            public const string OperatorType = "OperatorType";
            public const string DocumentCount = "DocumentCount";
            public const string CountType = "CountType";
            public const string AssigneeID = "AssigneeID";
            public const string KeywordTypeID = "KeywordTypeID";
        }

        #endregion

        #region private_variables

        private long _queueID;
        private OperatorType _operatorType;
        private long _documentCount;
        private CheckQueueCountType _countType;
        /// <summary>
        /// After ReadOverride this is -1 when the stored assignee was 0, and otherwise the stored
        /// user, group or role number.
        /// </summary>
        private long _assigneeID;
        /// <summary>
        /// Selects which of the "UserNum", "UserGroupNum" or "RequiredRole" settings WriteOverride
        /// stores AssigneeID under.
        /// </summary>
        private IDType _assigneeIDType;
        private long _keywordTypeID;

        #endregion private_variables

        #region propDefs

        /// <summary>
        /// The QueueID field.  Gets and sets the _queueID variable.
        /// </summary>
        public long QueueID
        {
            get { return _queueID; }
            set { SetField(ref _queueID, value); }
        }

        /// <summary>
        /// The OperatorType field.  Gets and sets the _operatorType variable.
        /// </summary>
        public OperatorType OperatorType
        {
            get { return _operatorType; }
            set { SetField(ref _operatorType, value); }
        }

        /// <summary>
        /// The DocumentCount field.  Gets and sets the _documentCount variable.
        /// </summary>
        public long DocumentCount
        {
            get { return _documentCount; }
            set { SetField(ref _documentCount, value); }
        }

        /// <summary>
        /// The CountType field.  Gets and sets the _countType variable.
        /// </summary>
        public CheckQueueCountType CountType
        {
            get { return _countType; }
            set { SetField(ref _countType, value); }
        }

        /// <summary>
        /// The AssigneeID field.  Gets and sets the _assigneeID variable.
        /// </summary>
        public long AssigneeID
        {
            get { return _assigneeID; }
            set { SetField(ref _assigneeID, value); }
        }

        /// <summary>
        /// The AssigneeIDType field.  Gets and sets the _assigneeIDType variable.
        /// </summary>
        public IDType AssigneeIDType
        {
            get { return _assigneeIDType; }
            set { SetField(ref _assigneeIDType, value); }
        }

        /// <summary>
        /// The KeywordTypeID field.  Gets and sets the _keywordTypeID variable.
        /// </summary>
        public long KeywordTypeID
        {
            get { return _keywordTypeID; }
            set { SetField(ref _keywordTypeID, value); }
        }

        #endregion propDefs

        #region constructors

        /// <summary>
        /// Constructs a new instance of <see cref="TaskConfiguration"/>.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion constructors

        #region overrides

        /// <summary>
        /// Implements internal interface.
        /// </summary>
        /// <param name="ctx">not used</param>
        /// <param name="reader">The configuration reader.</param>        
        /// <exception cref="System.ArgumentNullException"><paramref name="reader"/> is <c>null</c></exception>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // QueueID must be set before the switch, because the eDocuments branch looks up that
            // queue's load-balance settings.
            QueueID = internalReader.ReadColumn<long>(ruletable.Columns.STATENUM);
            // The column holds a long, which is cast straight to the enum without a range check.
            OperatorType = (OperatorType)internalReader.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);
            DocumentCount = reader.Get("Count", 0L);
            // A stored value matching neither case below falls through the switch, so no assignee
            // or keyword type is read.
            CountType = (CheckQueueCountType)reader.Get("WhatToCount", 0L);

            switch (CountType)
            {
                case CheckQueueCountType.eDocuments:
                    LoadBalanceType loadBalanceType;
                    LoadBalanceMemberType loadBalanceMemberType;
                    // If the lookup fails, AssigneeID and AssigneeIDType are left as they were
                    // before the read.
                    if (internalReader.TryGetQueueLoadBalanceTypeAndMemberType(QueueID,
                                                                               out loadBalanceType,
                                                                               out loadBalanceMemberType))
                    {
                        // This branch is checked first, so a queue balanced by
                        // MatchKeywordToUserName reads "UserNum" whatever its member type is.
                        if (loadBalanceMemberType == LoadBalanceMemberType.Users ||
                            loadBalanceType == LoadBalanceType.MatchKeywordToUserName)
                        {
                            var assigneeId = reader.Get("UserNum", 0L);
                            // A stored 0 becomes -1 and any other number is kept, so 0 becomes -1
                            // and 42 stays 42.
                            AssigneeID = assigneeId == 0 ? -1 : assigneeId;
                            AssigneeIDType = IDType.User;
                        }
                        else if (loadBalanceMemberType == LoadBalanceMemberType.UserGroups)
                        {
                            var assigneeId = reader.Get("UserGroupNum", 0L);
                            AssigneeID = assigneeId == 0 ? -1 : assigneeId;
                            AssigneeIDType = IDType.UserGroup;
                        }
                        else if (loadBalanceMemberType == LoadBalanceMemberType.Roles)
                        {
                            // A member type other than users, user groups or roles matches no
                            // branch and leaves the assignee unchanged.
                            var assigneeId = reader.Get("RequiredRole", 0L);
                            AssigneeID = assigneeId == 0 ? -1 : assigneeId;
                            AssigneeIDType = IDType.Role;
                        }
                    }
                    break;
                case CheckQueueCountType.eDocumentsByKeywordValue:
                    // Only this count type reads a keyword type, and it leaves the assignee
                    // properties untouched.
                    KeywordTypeID = reader.Get("KeyTypeNum", 0L);
                    break;
            }
        }

        /// <summary>
        /// Implements internal interface.
        /// </summary>
        /// <param name="ctx">not used.</param>
        /// <param name="writer">The configuration writer.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="writer"/> is <c>null</c></exception>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            internalWriter.WriteColumn(ruletable.Columns.STATENUM, QueueID);
            internalWriter.WriteColumn(ruletable.Columns.KEYOPERATOR, (long)OperatorType);
            writer.Set("Count", DocumentCount);
            writer.Set("WhatToCount", (long)CountType);
            // This reverses the read mapping, so -1 is written as 0 and 42 as 42.
            var assigneeId = (long)(AssigneeID == -1 ? 0 : AssigneeID);

            switch (CountType)
            {
                case CheckQueueCountType.eDocuments:
                    // An AssigneeIDType other than these three writes no assignee setting at all.
                    switch (AssigneeIDType)
                    {
                        case IDType.Role:
                            writer.Set("RequiredRole", assigneeId);
                            break;
                        case IDType.User:
                            writer.Set("UserNum", assigneeId);
                            break;
                        case IDType.UserGroup:
                            writer.Set("UserGroupNum", assigneeId);
                            break;
                    }
                    break;
                case CheckQueueCountType.eDocumentsByKeywordValue:
                    // KeywordTypeID is written only for this count type, so a value set under
                    // another count type is not stored.
                    writer.Set("KeyTypeNum", KeywordTypeID);
                    break;
            }
        }

        /// <summary>
        /// Converts the provided <paramref name="configuration"/> to a <c>Task</c> <c>TaskConfiguration</c>
        /// object.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="configuration">The Studio API client task configuration object.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="configuration"/> is <c>null</c>.</exception>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
                                                                           ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            IItemID queueID;
            if (configuration.TryGetValue(TaskConfigurationConstants.QueueID, out queueID))
            {
                // Only the numeric part of the item ID is kept; the queue type used when
                // converting out is not checked here.
                QueueID = queueID.ID;
            }

            long operatorType;
            // The Studio configuration carries the operator and count type as plain longs, which
            // are cast back to their enums.
            if (configuration.TryGetValue(TaskConfigurationConstants.OperatorType, out operatorType))
            {
                OperatorType = (OperatorType)operatorType;
            }

            long documentCount;
            if (configuration.TryGetValue(TaskConfigurationConstants.DocumentCount, out documentCount))
            {
                DocumentCount = documentCount;
            }

            long countType;
            if (configuration.TryGetValue(TaskConfigurationConstants.CountType, out countType))
            {
                CountType = (CheckQueueCountType)countType;
            }

            IItemID assigneeID;
            // The assignee's IDType comes from the item ID itself, and WriteOverride later uses it
            // to pick the setting name.
            if (configuration.TryGetValue(TaskConfigurationConstants.AssigneeID, out assigneeID))
            {
                AssigneeID = assigneeID.ID;
                AssigneeIDType = assigneeID.IDType;
            }

            IItemID keywordTypeID;
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out keywordTypeID))
            {
                KeywordTypeID = keywordTypeID.ID;
            }
        }

        /// <summary>
        /// Converts the <c>Task</c> <c>TaskConfiguration</c> object to a <see cref="ITaskConfiguration"/>
        /// object
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="configuration">The Studio API client task configuration object.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="ctx"/> or <paramref name="configuration"/>
        /// are <c>null</c>.</exception>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
                                                                         ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The queue number is wrapped as a WFQueue-typed item ID, and the reverse conversion
            // reads back only its ID.
            configuration.Set(TaskConfigurationConstants.QueueID, ctx.ItemID.Create(IDType.WFQueue, QueueID));
            configuration.Set(TaskConfigurationConstants.OperatorType, (long)OperatorType);
            configuration.Set(TaskConfigurationConstants.DocumentCount, DocumentCount);
            configuration.Set(TaskConfigurationConstants.CountType, (long)CountType);

            // An AssigneeID of 0 leaves the key unset, while the -1 left by ReadOverride is
            // non-zero and is still passed on with its type.
            if (AssigneeID != 0)
            {
                configuration.Set(TaskConfigurationConstants.AssigneeID, ctx.ItemID.Create(AssigneeIDType, AssigneeID));
            }

            // When the key is left out here, converting back leaves the receiving object's
            // KeywordTypeID unchanged.
            if (KeywordTypeID != 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            }
        }
        #endregion overrides
    }
}
