/*
 * Writes the session user's real name or login name into a keyword. The target is either the
 * current work item or each item reached through a related-items configuration. Execute first
 * resolves the keyword type, either from a fixed ID or from a property value, and throws when none
 * is found. InternalExecute then adds the keyword only if the item already carries that keyword
 * type, stores the item and sets the per-item status. In the related-items case, the final status
 * records only whether any related item was found.
 */
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetKeywordToUserName;
using Meldanix.Workflow.WorkItemQuery.Results;
using Microsoft.Extensions.Logging;
using WorkflowServerUtils = Meldanix.Core.WorkflowServerUtils;
using StorageType = Meldanix.Core.StorageType;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetKeywordToUserName
{
    internal class   Execution :   ExecutionBase<TaskConfiguration,   IWorkItemWithKeywords>
    {
        private readonly   ITaskExecutionUtils  _taskExecutionUtils;

        public   Execution   ( ITaskExecutionUtils   taskExecutionUtils )
        {
            Guard.VerifyArgumentNotNull   ( taskExecutionUtils,   nameof ( taskExecutionUtils ) );
            _taskExecutionUtils   =   taskExecutionUtils;
        }

        public   override   ExecutionResult   Execute   ( ISession   session,   IWorkItemWithKeywords   item,   IQueue   queue,   TaskConfiguration   configuration,   ITaskExecutionArgs   args )
        {
            Guard.VerifyArgumentNotNull   ( session,    nameof ( session ) );
            Guard.VerifyArgumentNotNull   ( item,       nameof ( item ) );
            Guard.DoNotVerify             ( queue );
            Guard.VerifyArgumentNotNull   ( configuration, nameof ( configuration ) );
            Guard.VerifyArgumentNotNull   ( args,       nameof ( args ) );

      // The keyword type is resolved before any item is touched, so a bad configuration throws
      // even when the item's keywords are read-only.
      var                    keywordType   =   GetKeywordTypeFromConfig ( session,   item,    configuration,    args );
            if ( keywordType   ==   null )
            {
                throw   new   TaskTypeConfigurationException ( "Keyword type has not been configured" );
            }

      // Stays None on both branches, since InternalExecute always returns None.
      var                    result         =   ExecutionResult.None;

            if ( configuration.RelatedConfiguration   ==   null )
            {
                // Read-only keywords skip the item without changing LastExecutionStatus.
                if ( !_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly ( item,   args ) )
                {
                    result   =   InternalExecute ( session,   item,   keywordType,   configuration.UseRealName,   args );
                }
            }
            else
            {
                using   ( var   relatedItems   =   _taskExecutionUtils.WorkItems.GetRelatedItems ( session,   item,   false,   args,   configuration.RelatedConfiguration ) )
                {
                    var     workItemsPresent   =   false;

                    while   ( relatedItems.MoveNext () )
                    {
                        workItemsPresent   =   true;

                        // Each related item is cast to a keyword-capable work item.
                        // InternalExecute sets a status per item, but the line after the loop
                        // overwrites it.
                        InternalExecute ( session,   _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords> ( relatedItems.Current ),   keywordType,   configuration.UseRealName,   args );
                    }

                    // Success only means at least one related item existed. For example, three
                    // items where two fail to take the keyword still give Success, while zero
                    // items give Failed.
                    args.LastExecutionStatus   =   workItemsPresent   ?   LastExecutionStatus.Success : LastExecutionStatus.Failed;
                }
            }

            return   result;
        }

        private   ExecutionResult   InternalExecute ( ISession   session,   IWorkItemWithKeywords   item,   IKeywordType   keywordType,   bool   useRealName,   ITaskExecutionArgs   args )
        {
            Guard.VerifyArgumentNotNull   ( session,        nameof ( session ) );
            Guard.VerifyArgumentNotNull   ( item,            nameof ( item ) );
            Guard.VerifyArgumentNotNull   ( keywordType,    nameof ( keywordType ) );
            Guard.VerifyArgumentNotNull   ( args,            nameof ( args ) );

      var                 hadKeyword   =   true;

            // The keyword is written only when the item already carries this keyword type;
            // otherwise the item is marked Failed and not stored.
            if ( WorkflowUtils.IsKeywordTypeOnDocument ( item,   keywordType.ID ) )
            {
      var                keyword   =   keywordType.CreateKeyword ( session );

                // The two branches differ only in which user name is written.
                if ( useRealName )
                {
                    keyword.SetValue   ( session.User.RealName );
                    hadKeyword   =   _taskExecutionUtils.Keywords.TryAddKeywordToDocument ( session,   args.WorkflowTrace,   item,   keyword );
                }
                else
                {
                    keyword.SetValue   ( session.User.Name );
                    hadKeyword   =   _taskExecutionUtils.Keywords.TryAddKeywordToDocument ( session,   args.WorkflowTrace,   item,   keyword );
                }

                // The item is stored whether or not the add succeeded.
                WorkflowServerUtils.StoreDocument   ( session,   item,    StorageType.UseDefault,   Meldanix.Core.StorageOptions.Nothing,   true );
                args.LastExecutionStatus   =   hadKeyword   ?   LastExecutionStatus.Success : LastExecutionStatus.Failed;
            }
            else
            {
                args.LastExecutionStatus   =   LastExecutionStatus.Failed;
            }

            return   ExecutionResult.None;
        }

        /// <summary>
        /// Returns null instead of throwing; Execute turns a null result into a configuration
        /// exception.
        /// </summary>
        private   IKeywordType   GetKeywordTypeFromConfig ( ISession   session,   IWorkItemWithKeywords   item,   TaskConfiguration   configuration,   ITaskExecutionArgs   args )
        {
            Guard.VerifyArgumentNotNull   ( session,   nameof ( session ) );
            Guard.VerifyArgumentNotNull   ( item,       nameof ( item ) );
            Guard.VerifyArgumentNotNull   ( configuration, nameof ( configuration ) );
            Guard.VerifyArgumentNotNull   ( args,       nameof ( args ) );

      var                 keywordType   =   (   Meldanix.Common.Core.Keywords.KeywordType   )   null;

            if ( !configuration.IsKwtFromProp )
            {
                // Fixed-ID mode logs nothing here when the ID does not resolve.
                keywordType   =   Meldanix.Common.Core.Keywords.KeywordType.FromID ( session.DataSourceName,   configuration.KeywordTypeID );
            }
            else
            {
      var                keywordTypeName   =   configuration.KwtPropertyName;
      var                keywordTypeNameValue   =   (   string   )   null;

                // Property mode reads the named property from the configured property bag for this
                // item. If the property is absent, keywordTypeNameValue stays null and the error
                // below is logged.
                if ( _taskExecutionUtils.PropertyBags.GetPropertyBag ( session,   configuration.PropertyBagType,    item,   args ).TryGetValue ( keywordTypeName,   out   keywordTypeNameValue ) )
                {
                    keywordType   =   Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes ( session.DataSourceName ).Find      ( keywordTypeNameValue );
                    if   ( keywordType   ==   null )
                    {
                        // the property may hold the ID of the keyword type instead of its name
                        if   ( long.TryParse   ( keywordTypeNameValue , out   var   keywordTypeID ) )
                        {
                            keywordType   =   Meldanix.Common.Core.Keywords.KeywordType.FromID ( session.DataSourceName,   keywordTypeID );
                        }
                    }
                }
                // Reached when the property is missing, names no keyword type, or holds an ID that
                // does not resolve. The message goes to both the error viewer and the workflow
                // trace.
                if ( keywordType   ==   null )
                {
      var                msg   =   $"The value '{keywordTypeNameValue}' of property { keywordTypeName } does not contain a valid keyword name/id";
                    ErrorViewerWriter.Write ( 0,   msg,    LogLevel.Error );
                    args.WorkflowTrace.Write   ( msg );
                }
            }

            return   keywordType;
        }
    }
}
