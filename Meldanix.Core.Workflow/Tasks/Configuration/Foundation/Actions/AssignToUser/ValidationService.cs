using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignToUser;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AssignToUser;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignToUser
{
    /// <summary>
    /// Task validation service for the Assign to User task type
    /// </summary>
    class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationService"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public ValidationService( ConfigurationModule module )
            : base( module )
        {
        }

        /// <summary>
        /// Validates the queue.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <param name="result">The result.</param>
        /// <param name="cancellation">The cancellation.</param>
        private static async Task ValidateQueueAsync( ValidationArgs args, IValidationResult result, CancellationToken cancellation )
        {
            ItemID queueItemID;
            if( !args.Configuration.TryGetValue( "QueueID", out queueItemID ) )
            {
                result.AddIssue( new QueueNotConfiguredIssue( "QueueID" ) );
                return;
            }

            // This check must come before the repository lookup, because the -1 sentinel never
            // resolves to a stored item.
            if( Service.CurrentQueueID == queueItemID )
            {
                // Nothing else to validate, since the CurrentQueue ID can never not be valid ever (i.e. deleted)
                return;
            }

            var queue = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>( queueItemID, cancellation )
                .ConfigureAwait( false );
            if( queue == null )
            {
                result.AddIssue( new QueueNotConfiguredIssue( "QueueID" ) );
                return;
            }
            // The cast assumes the queue ID resolves to a WFQueue. Any other item type throws
            // InvalidCastException here.
            var wfQueue = (WFQueue)queue;
            if( wfQueue.LoadBalanceType == LoadBalanceType.None )
            {
                // A queue without load balancing is reported only as a warning, so the
                // configuration can still be saved.
                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_QUEUE_IS_NOT_LOAD_BALANCED" ), ValidationIssueSeverity.Warning, "QueueID" );
                return;
            }
        }

        /// <summary>
        /// Validates the assignment type.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <param name="result">The result.</param>
        /// <param name="cancellation">The cancellation.</param>
        private static async Task ValidateAssignmentTypeAsync( ValidationArgs args, IValidationResult result, CancellationToken cancellation )
        {
            // We need to verify if any information that they have configured in this task is complete or not 

            long assignmentType;
            // A configuration with no AssignmentType value at all produces no assignment issue.
            // Only an explicit NotConfigured value is reported as an error.
            if( !args.Configuration.TryGetValue( "AssignmentType", out assignmentType ) )
            {
                return;
            }

            switch( (AssignmentType)assignmentType )
            {
                case AssignmentType.NotConfigured:
                    result.AddIssue( ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString( "STR_RC_ASSIGNMENT_TYPE_WAS_NOT_CONFIGURED" ), ValidationIssueSeverity.Error, "AssignmentType" );
                    break;

                case AssignmentType.SelectedUserGroupRole:

                    // Make sure the AssigneID is configured.
                    ItemID assigneeId;
                    if( !( args.Configuration.TryGetValue( "AssigneeID", out assigneeId ) && ( await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>( assigneeId, cancellation )
                            .ConfigureAwait( false ) != null ) ) )
                    {
                        result.AddIssue( ValidationCategories.TaskConfigurationIssue,
                            Strings.GetString( "STR_RC_ASSIGNEE_WAS_NOT_SPECIFIED" ), ValidationIssueSeverity.Error, "AssigneeID" );
                    }

                    break;


                case AssignmentType.FromProperty:
                case AssignmentType.AssistFromProperty:
                case AssignmentType.MgrFromProperty:
                    // NOTE:  The user must specify the property to retrieve the value from. 
                    string propertyName;
                    // An absent value and a whitespace-only value are both reported with the same
                    // property-not-configured issue.
                    if( !( args.Configuration.TryGetValue( "PropertyNameForLBAssign", out propertyName )
                           && !string.IsNullOrWhiteSpace( propertyName ) ) )
                    {
                        result.AddIssue( new PropertyNotConfiguredIssue( "PropertyNameForLBAssign" ) );    
                    }
                    break;

                case AssignmentType.FromKeyword:
                case AssignmentType.MgrFromKeyword:
                case AssignmentType.AssistFromKeyword:

                    ItemID keyID;
                    if( !args.Configuration.TryGetValue( "KeyTypeIDForLBAssign", out keyID ) )
                    {
                        if( await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>( keyID, cancellation )
                                .ConfigureAwait( false ) == null )
                        {
                            result.AddIssue( new KeywordTypeNotConfiguredIssue( "KeyTypeIDForLBAssign" ) );
                        }
                        break;
                    }

                    // When a keyword ID is present but no longer resolves, the issue is downgraded
                    // to a warning.
                    if( await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>( keyID, cancellation )
                            .ConfigureAwait( false ) == null )
                    {
                        result.AddIssue( new KeywordTypeNotConfiguredIssue( ValidationIssueSeverity.Warning, "KeyTypeIDForLBAssign" ) );
                    }
                    break;
            }
        }

        /// <summary>
        /// Validates the operation of a <see cref="ITaskTypeService" /> with the specified arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="cancellation">
        ///     A token that allows processing to be cancelled.
        /// </param>
        /// <returns>
        /// The results of the validation
        /// </returns>
        public override async Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            // The queue is validated before the assignment type, so its issues appear first in the
            // result.
            var result = this.Create<IValidationResult>();
            await ValidateQueueAsync( args, result, cancellation ).ConfigureAwait( false );
            await ValidateAssignmentTypeAsync( args, result, cancellation ).ConfigureAwait( false );
            return result;
        }

        /// <summary>
        ///     When overridden in a derived class, gets a list of <see cref="SuspendedTaskType" /> items that this
        ///     <see cref="ITaskTypeService" /> could transition to during configuration time.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="cancellation">
        ///     A token that allows processing to be cancelled.
        /// </param>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(
            ValidationArgs args,
            CancellationToken cancellation )
        {
            var result = new List<SuspendedTaskType>();
            long assignmentType;
            // Only the Prompt type can suspend the task waiting for an assignment. Every other
            // type, and a missing value, returns an empty list.
            if( ( args.Configuration.TryGetValue( "AssignmentType", out assignmentType ) )
                &&
                ( assignmentType == (long)AssignmentType.Prompt ) )
            {
                result.Add( SuspendedTaskType.TaskAssignmentRequired );
            }
            return System.Threading.Tasks.Task.FromResult<IEnumerable<SuspendedTaskType>>( result );
        }
    }
}
