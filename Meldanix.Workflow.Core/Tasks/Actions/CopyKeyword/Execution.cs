/*
 * Copies the value of a configured source keyword type on a work item into a configured
 * destination keyword type, then stores the item's keywords. Type IDs come from the base class's
 * configuration lookups. Zero means the type is not configured and throws. A negative ID is
 * handled as a system keyword, read or written through the work-item utilities. Keyword-to-keyword
 * copies go one keyword at a time through WorkflowUtils.WorkflowCopyKeyword, and
 * args.LastExecutionStatus records whether a store happened and whether every add succeeded.
 */
using System;

using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks.Actions.CopyKeyword;
using Meldanix.Workflow.Tasks;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Workflow.Core.Tasks.Actions.CopyKeyword
{
	internal class Execution : CopyKeywordExecutionBase< TaskConfiguration, IWorkItemWithKeywords >
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		public Execution( ITaskExecutionUtils taskExecutionUtils,
			IKeywordTypeProvider keywordTypeProvider, IPropertyBagService propertyBagService )
			: base( taskExecutionUtils, keywordTypeProvider, propertyBagService )
		{
			Guard.VerifyArgumentNotNull( taskExecutionUtils, nameof( taskExecutionUtils ) );
			Guard.VerifyArgumentNotNull( keywordTypeProvider, nameof( keywordTypeProvider ) );
			Guard.VerifyArgumentNotNull( propertyBagService, nameof( propertyBagService ) );
			_taskExecutionUtils = taskExecutionUtils;
		}

		#region Overrides of CopyKeywordExecutionBase<TaskConfiguration,IWorkItemWithKeywords>

		/// <summary>
		/// Performs the Workflow Copy Keyword Task
		/// </summary>
		public override ExecutionResult Execute( ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration,
			ITaskExecutionArgs args )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentNotNull( item, nameof( item ) );
			Guard.DoNotVerify( queue );
			Guard.VerifyArgumentNotNull( configuration, nameof( configuration ) );
			Guard.VerifyArgumentNotNull( args, nameof( args ) );

			// Starts true and turns false only when an add call returns false; caught exceptions
			// are logged instead and do not change it.
			var successfullyCopiedKeyword = true;
			var sourceKeywordTypeId = GetSourceKeywordTypeFromConfiguration( session, item, configuration, args, true );

			if( sourceKeywordTypeId == 0 )
			{
				throw new TaskTypeConfigurationException( "Source keyword types have not been configured" );
			}

			var destinationKeywordTypeID = GetDestinationKeywordTypeFromConfiguration( session, item, configuration, args );

			if( destinationKeywordTypeID == 0 )
			{
				throw new TaskTypeConfigurationException( "Destination keyword types have not been configured" );
			}

			var lifeCycleId = args.LifeCycleID;

			var shouldTruncate = false;

			// Truncation is requested only when the configuration allows it and both keyword types
			// are alphanumeric; any other pair is copied without truncation.
			if( configuration.AllowTruncateIfLong )
			{
				var sourceKWT = KeywordType.FromID( session.DataSourceName, sourceKeywordTypeId );
				var destKWT = KeywordType.FromID( session.DataSourceName, destinationKeywordTypeID );
				shouldTruncate = sourceKWT.IsAlphanumericKind && destKWT.IsAlphanumericKind;
			}

			var storeDocument = false;

			// When the item's keywords are read-only the whole branch is skipped, so nothing is
			// stored and LastExecutionStatus is not touched.
			if( !_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly( item, args ) )
			{
				// Presence on the item is checked only for positive IDs, because a negative ID
				// names a system keyword; a missing type is traced and leaves storeDocument false,
				// which gives Failed.
				if( destinationKeywordTypeID > 0 && item.KeywordTypes.Find( destinationKeywordTypeID ) == null )
				{
					args.WorkflowTrace.Write(
						string.Format( "The destination keyword type ID {0} is not configured on Item {1} type ID {2}",
							destinationKeywordTypeID, item.IdentificationStringShort, item.ItemTypeID ) );
				}
				else if( sourceKeywordTypeId > 0 && item.KeywordTypes.Find( sourceKeywordTypeId ) == null )
				{
					args.WorkflowTrace.Write(
						string.Format( "The source keyword type ID {0} is not configured on Item {1} type ID {2}",
							sourceKeywordTypeId, item.IdentificationStringShort, item.ItemTypeID ) );
				}
				// Try the path of putting the contents of a system keyword into a keyword.
				else if( sourceKeywordTypeId <= 0 )
				{
					//Extract the system keyword value
					var sysKwValue = _taskExecutionUtils.WorkItems.GetSystemKeywordValue( session, item, sourceKeywordTypeId, false,
						lifeCycleId, true );

					//Are we storing it on the property set
					if( destinationKeywordTypeID <= 0 )
					{
						// Both ends are system keywords, so whether to store comes straight from
						// SetSystemKeywordValue's result.
						storeDocument = _taskExecutionUtils.WorkItems.SetSystemKeywordValue( session, args.WorkflowTrace, item,
							destinationKeywordTypeID, sysKwValue, lifeCycleId, false );
					}
					else
					{
						try
						{
							// The system value goes in as a string through the localized add; if
							// that throws, the error is traced and logged and storeDocument stays
							// false.
							successfullyCopiedKeyword =
								_taskExecutionUtils.Keywords.TryAddKeywordToDocumentLocalized( session, args.WorkflowTrace, item,
									destinationKeywordTypeID, sysKwValue.ToString() );
							storeDocument = true;
						}
						catch( Exception ex )
						{
							args.WorkflowTrace.Write( ( ex.InnerException ?? ex ).Message );
							ErrorViewerWriter.Write( 0, ( ex.InnerException ?? ex ).Message, Microsoft.Extensions.Logging.LogLevel.Error );
						}
					}
				}
				// Copy keyword
				else
				{
					var destinationKeywordType = KeywordType.FromID( session.DataSourceName, destinationKeywordTypeID );
					var sourceKeywordType = KeywordType.FromID( session.DataSourceName, sourceKeywordTypeId );

					IKeywordType sourceKeywordTypeAsInterface = sourceKeywordType;

					var keywordsToCopy = item.GetKeywordsOfType( sourceKeywordTypeAsInterface );

					foreach( var keywordToCopy in keywordsToCopy )
					{
						// A blank keyword ends the whole loop: for source values "A", "", "B" only
						// "A" is copied.
						if( keywordToCopy.IsBlank )
						{
							args.WorkflowTrace.Write( WorkflowTraceLevel.Warning,
								string.Format( "Source Keyword of Type [#{0}]['{1}'] is blank and will not be copied", keywordToCopy.KeywordType.ID,
									keywordToCopy.KeywordType.Name ) );
							break;
						}

						// A system-keyword destination takes only the first non-blank source
						// value, then the loop stops.
						if( destinationKeywordTypeID <= 0 )
						{
							storeDocument = _taskExecutionUtils.WorkItems.SetSystemKeywordValue( session, args.WorkflowTrace, item,
								destinationKeywordTypeID, keywordToCopy.RawValue, lifeCycleId, false );
							break;
						}

						try
						{
							var newKeyword = WorkflowUtils.WorkflowCopyKeyword( session, keywordToCopy, destinationKeywordTypeID,
								shouldTruncate );

							// A null copy result skips this keyword without affecting the status.
							if( newKeyword == null )
							{
								continue;
							}

							// A false return makes the run Failed, yet the document is still
							// stored with the keywords that were added.
							if( !_taskExecutionUtils.Keywords.TryAddKeywordToDocument( session, args.WorkflowTrace, item,
								newKeyword ) )
							{
								successfullyCopiedKeyword = false;
							}
							storeDocument = true;
						}
						catch( Exception ex )
						{
							// A failure is logged for this keyword alone and the loop moves on;
							// the message carries the full exception text.
							var msg = string.Format(
								string.Format( "Failed to copy keyword from type {0} to {1}: {2}",
									keywordToCopy.KeywordType.Name, destinationKeywordType.Name, ex ) );

							args.WorkflowTrace.Write( msg );

							ErrorViewerWriter.Write( 0, msg, Microsoft.Extensions.Logging.LogLevel.Error );
						}
					}
				}

				// Only keywords are stored. Success needs both a store and no add that reported
				// failure.
				if( storeDocument )
				{
					WorkflowServerUtils.StoreDocument( session, item, StorageType.Full, StorageOptions.KeywordsOnly, true );
					args.LastExecutionStatus = successfullyCopiedKeyword
						? LastExecutionStatus.Success
						: LastExecutionStatus.Failed;
				}
				else
				{
					args.LastExecutionStatus = LastExecutionStatus.Failed;
				}
			}

			return ExecutionResult.None;
		}

		#endregion
	}
}
