/*
 * Adapts a life cycle whose work items are documents to the general LifeCycle contract by handing
 * per-item queue, priority and entry-date reads and writes to a legacy work-item data access
 * object. It passes itself on each call so the store can scope lookups to this life cycle. Each
 * per-item method checks its arguments, then rejects any work item that is not a document with an
 * InvalidOperationException before touching storage. Queue IDs found by the data access become
 * queue objects through the queue provider, and associated item types come from a per-data-source
 * cache keyed by life cycle ID. Ownership is not stored: owner queries answer fixed values without
 * a lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using LifeCycleAssociatedItemType = Meldanix.Workflow.LifeCycleAssociatedItemType;

namespace Meldanix.Workflow.Core;

/// <summary>
/// Most dependencies go only to the base class; this type keeps the queue provider, the data source
/// cache and the legacy data access for its own overrides.
/// </summary>
internal class LegacyLifeCycle : LifeCycle, ILegacyLifeCycle
{
  private readonly IQueueProvider _queueProvider;
  private readonly IDataSourceCache _dataSourceCache;
  private readonly ILegacyWorkItemDataAccess _legacyWorkItemDataAccess;
  
  public LegacyLifeCycle( string dataSourceName, lifecycle dataObject, IQueueProvider queueProvider,
    ILifeCycleGraphicalLayoutProvider lifeCycleGraphicalLayoutProvider, IOrganizationalChartDataAccess organizationalChartDataAccess,
    ICalendarDataAccess calendarDataAccess, ISystemPropertiesProvider systemPropertiesProvider,
    IDataSourceCache dataSourceCache, ILegacyWorkItemDataAccess legacyWorkItemDataAccess )
    : base( dataSourceName, dataObject, queueProvider, lifeCycleGraphicalLayoutProvider, organizationalChartDataAccess,
      calendarDataAccess, systemPropertiesProvider, dataSourceCache )
  {
    // The base constructor runs before this body, so it receives the arguments before these checks
    // reject a blank data source name or a null dependency.
    Guard.StringIsNotNullOrWhitespace( dataSourceName );
    Guard.VerifyArgumentNotNull( dataObject, nameof(dataObject) );
    Guard.VerifyArgumentNotNull( queueProvider, nameof(queueProvider) );
    Guard.VerifyArgumentNotNull( lifeCycleGraphicalLayoutProvider, nameof(lifeCycleGraphicalLayoutProvider) );
    Guard.VerifyArgumentNotNull( organizationalChartDataAccess, nameof(organizationalChartDataAccess) );
    Guard.VerifyArgumentNotNull( calendarDataAccess, nameof(calendarDataAccess) );
    Guard.VerifyArgumentNotNull( systemPropertiesProvider, nameof(systemPropertiesProvider) );
    Guard.VerifyArgumentNotNull( dataSourceCache, nameof(dataSourceCache) );
    Guard.VerifyArgumentNotNull( legacyWorkItemDataAccess, nameof(legacyWorkItemDataAccess) );

    _queueProvider = queueProvider;
    _dataSourceCache = dataSourceCache;
    _legacyWorkItemDataAccess = legacyWorkItemDataAccess;
  }

  public override WorkItemType WorkItemType => WorkItemType.Document;

  /// <summary>
  /// Fixed at zero, so every instance reports the same class ID regardless of its data object.
  /// </summary>
  public override long WorkItemClassID => 0;

  /// <summary>
  /// Zero agrees with the ownership queries below, which report no owner for any document.
  /// </summary>
  public override long MaximumNumberOfItemsCanBeOwned => 0;

  public override IEnumerable<LifeCycleAssociatedItemType> AssociatedItemTypeIDs
  {
    get
    {
      // The cache returns a map for this data source from life cycle ID to item types. A life
      // cycle with no entry yields an empty sequence rather than null.
      if( _dataSourceCache.GetLegacyLifeCycleIdToAssociatedItemTypes( DataSourceName )
        .TryGetValue( ID, out var associatedItemTypeIDs ) )
        return associatedItemTypeIDs;
      return Enumerable.Empty<LifeCycleAssociatedItemType>();
    }
  }

  public override bool ContainsWorkItem( string dataSourceName, IWorkItem workItem )
  {
    Guard.StringIsNotNullOrWhitespace( dataSourceName );
    Guard.VerifyArgumentNotNull( workItem, nameof(workItem) );

    // The same document-type check opens every per-item method, so passing a non-document work
    // item fails here instead of reaching the legacy store.
    if( workItem.WorkItemType != WorkItemType.Document )
      throw new InvalidOperationException( "Work item " + workItem.IdentificationStringShort + " is not a document" );

    // Passing this lets the data access test membership against this particular life cycle.
    return _legacyWorkItemDataAccess.ContainsWorkItem( dataSourceName, workItem, this );
  }

  public override IQueue? GetQueueContainingWorkItem( string dataSourceName, IWorkItem workItem )
  {
    Guard.StringIsNotNullOrWhitespace( dataSourceName );
    Guard.VerifyArgumentNotNull( workItem, nameof(workItem) );

    if( workItem.WorkItemType != WorkItemType.Document )
      throw new InvalidOperationException( "Work item " + workItem.IdentificationStringShort + " is not a document" );

    // Only a successful lookup calls the queue provider. When no queue ID is found, null is
    // returned.
    if( _legacyWorkItemDataAccess.TryGetQueueIdContainingWorkItem( dataSourceName, workItem, this, out var queueID ) )
      return _queueProvider.GetQueue( dataSourceName, queueID );

    return null;
  }

  public override long GetIdOfQueueContainingWorkItem( string dataSourceName, IWorkItem workItem )
  {
    Guard.StringIsNotNullOrWhitespace( dataSourceName );
    Guard.VerifyArgumentNotNull( workItem, nameof(workItem) );

    if( workItem.WorkItemType != WorkItemType.Document )
      throw new InvalidOperationException( "Work item " + workItem.IdentificationStringShort + " is not a document" );

    var queueID = 0L;
    // The result is whatever the data access writes to its out parameter, whether or not it
    // reports success. The 0L assigned above is always replaced, because a method must assign its
    // out arguments.
    _legacyWorkItemDataAccess.TryGetQueueIdContainingWorkItem( dataSourceName, workItem, this, out queueID );
    return queueID;
  }

  public override bool TryGetPriorityForWorkItem( string dataSourceName, IWorkItem workItem, out long priority )
  {
    Guard.StringIsNotNullOrWhitespace( dataSourceName );
    Guard.VerifyArgumentNotNull( workItem, nameof(workItem) );

    if( workItem.WorkItemType != WorkItemType.Document )
      throw new InvalidOperationException( "Work item " + workItem.IdentificationStringShort + " is not a document" );

    // Both the success flag and the priority come straight from the data access, with no
    // defaulting here.
    return _legacyWorkItemDataAccess.TryGetPriorityForWorkItem( dataSourceName, workItem, this, out priority );
  }

  public override bool SetPriorityForWorkItem( string dataSourceName, IWorkItem workItem, long priority )
  {
    Guard.StringIsNotNullOrWhitespace( dataSourceName );
    Guard.VerifyArgumentNotNull( workItem, nameof(workItem) );
    Guard.DoNotVerify( priority );

    if( workItem.WorkItemType != WorkItemType.Document )
      throw new InvalidOperationException( "Work item " + workItem.IdentificationStringShort + " is not a document" );

    // The boolean from the data access is returned unchanged to the caller.
    return _legacyWorkItemDataAccess.SetPriorityForWorkItem( dataSourceName, workItem, this, priority );
  }

  public override bool TryGetEntryDateForWorkItem( string dataSourceName, IWorkItem workItem, out DateTime entryDate )
  {
    Guard.StringIsNotNullOrWhitespace( dataSourceName );
    Guard.VerifyArgumentNotNull( workItem, nameof(workItem) );

    if( workItem.WorkItemType != WorkItemType.Document )
      throw new InvalidOperationException( "Work item " + workItem.IdentificationStringShort + " is not a document" );

    // On a false result the meaning of entryDate is left to the data access.
    return _legacyWorkItemDataAccess.TryGetEntryDateForWorkItem( dataSourceName, workItem, this, out entryDate );
  }

  public override bool SetEntryDateForWorkItem( string dataSourceName, IWorkItem workItem, DateTime entryDate )
  {
    Guard.StringIsNotNullOrWhitespace( dataSourceName );
    Guard.VerifyArgumentNotNull( workItem, nameof(workItem) );

    if( workItem.WorkItemType != WorkItemType.Document )
      throw new InvalidOperationException( "Work item " + workItem.IdentificationStringShort + " is not a document" );

    return _legacyWorkItemDataAccess.SetEntryDateForWorkItem( dataSourceName, workItem, this, entryDate );
  }

  public override bool TryGetOwnerIDForWorkItem( string dataSourceName, IWorkItem workItem, out long ownerID )
  {
    Guard.StringIsNotNullOrWhitespace( dataSourceName );
    Guard.VerifyArgumentNotNull( workItem, nameof(workItem) );

    if( workItem.WorkItemType != WorkItemType.Document )
      throw new InvalidOperationException( "Work item " + workItem.IdentificationStringShort + " is not a document" );

    // No lookup is made: every document reports owner ID 0 and success, which matches an ownership
    // limit of zero.
    ownerID = 0;
    return true;
  }

  public override bool TryGetOwnedStatusForWorkItem( string dataSourceName, IWorkItem workItem,
    out OwnedStatus ownedStatus )
  {
    Guard.StringIsNotNullOrWhitespace( dataSourceName );
    Guard.VerifyArgumentNotNull( workItem, nameof(workItem) );

    if( workItem.WorkItemType != WorkItemType.Document )
      throw new InvalidOperationException( "Work item " + workItem.IdentificationStringShort + " is not a document" );

    // Likewise fixed: every document is reported as not owned, and the call always succeeds once
    // the checks pass.
    ownedStatus = OwnedStatus.NotOwned;
    return true;
  }
}
