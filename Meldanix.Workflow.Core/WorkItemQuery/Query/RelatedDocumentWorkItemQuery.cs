using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.RelatedDocuments;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.Core.WorkItemQuery.Workview;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery.Query;
using Meldanix.Workflow.WorkItemQuery.Results;
using Newtonsoft.Json.Linq;
using ISession = Meldanix.ISession;

namespace Meldanix.Workflow.Core.WorkItemQuery.Query
{
  /// <summary>
  /// A portfolio query that is returns the related documents from the database in a read-only, paged
  /// fashion. Documents are returned a page at a time to save on memory.
  /// </summary>
  public class RelatedDocumentWorkItemQuery : IRelatedWorkItemQuery
  {
    #region Private variables
    private readonly IPropertyBagProvider _bagProvider;
    private readonly RelatedDocumentQuery _relatedDocumentQuery;
    private DocumentCollectionInfo _workviewInfo;
    private IRelatedItemQueryOptions _options;
    #endregion Private variables

    #region Constructor

    /// <summary>
    /// Creates a document query that returns the related documents from the database in a read-only, paged fashion.
    /// </summary>
    /// <param name="session">Session to use for database calls.</param>
    /// <param name="relation">Relation for mappings.</param>
    /// <param name="options">Options so we can apply security to the query.</param>
    public RelatedDocumentWorkItemQuery( ISession session, IPortfolioRelation relation, IRelatedItemQueryOptions options )
    {
      Guard.VerifyArgumentNotNull( session, "session" );
      Guard.VerifyArgumentNotNull( relation, "relation" );
      Guard.VerifyArgumentNotNull( options, "options" );

      // The property bag provider is resolved from the service provider rather than injected, so
      // the container must have an IPropertyBagProvider registered before this constructor runs.
      _bagProvider                             = ServiceProvider.GetRequiredService<IPropertyBagProvider>();
      // The options are cast to the concrete RelatedItemQueryOptions to reach Display, so any
      // other IRelatedItemQueryOptions implementation throws an InvalidCastException here.
      SupportRelatedDocumentQuery supportQuery = new SupportRelatedDocumentQuery( session, relation, ( (RelatedItemQueryOptions)options ).Display );
      // Exactly one of _relatedDocumentQuery or _workviewInfo is set; GetWorkItems relies on
      // _workviewInfo being null to know the stored relation query exists.
      if( !supportQuery.SourceIsWorkview )
      {
        _relatedDocumentQuery = new RelatedDocumentQuery( session, supportQuery, options );
      }
      else
      {
        // Options are kept only on the case-management path, where getResultsFromWorkview reads
        // ScopedPropertyBag from them.
        _workviewInfo = new DocumentCollectionInfo( session, relation );
        _options      = options;
      }
    }
    #endregion Constructor

    #region Implement IRelatedWorkItemQuery

    /// <summary>
    /// Get the related documents based on the provided primary support document and optionally substitute list.
    /// </summary>
    /// <param name="primary">My source document - must be a support document.</param>
    /// <param name="substituteDocumentList">Substitute support document list, sourced from related work items - only needed for First Off Support Document and Branching in a Loop.</param>
    /// <returns>Metadata sets for each distinct item in the primary document's portfolio.</returns>
    public IRelatedWorkItemResults GetWorkItems( IWorkItem primary, IEnumerable<IWorkItem> substituteDocumentList )
    {
      Guard.DoNotVerify( primary );
      Guard.DoNotVerify( substituteDocumentList );

      // A non-null _workviewInfo means the relation source is case management and
      // _relatedDocumentQuery was never built.
      if( _workviewInfo != null )
      {
        // The substitute list is not used on this path; only the primary item feeds the
        // case-management lookup.
        return getResultsFromWorkview( primary );
      }

      return _relatedDocumentQuery.GetDocuments( primary, substituteDocumentList );
    }

    /// <summary>
    /// Get the related documents based on the provided primary support document.
    /// </summary>
    /// <param name="primary">My source document - must be a support document.</param>
    /// <returns>Metadata sets for each distinct item in the primary document's portfolio.</returns>
    public IRelatedWorkItemResults GetWorkItems( IWorkItem primary )
    {
      Guard.DoNotVerify( primary );

      if( _workviewInfo != null )
      {
        return getResultsFromWorkview( primary );
      }

      return _relatedDocumentQuery.GetDocuments( primary );
    }
    #endregion Implement IRelatedWorkItemQuery

    #region Private Methods

    private IRelatedWorkItemResults getResultsFromWorkview( IWorkItem primary )
    {
      Guard.DoNotVerify( primary );

      Meldanix.Core.Session session = _workviewInfo.Session;

      // We are sure the target Id is a document so we can do some different things here
      // (no need to do the Id lookup stuff, or repository security, etc.)
      if( _workviewInfo.RelationType == PortfolioRelationType.DocumentLink )
      {
        // Only the first mapping is read, so a document link relation is expected to carry its
        // target in Mappings[0].
        PortfolioRelationMapping targetMapping = _workviewInfo.PortfolioRelation.Mappings[ 0 ];
        IPropertyBag             pbag          = null;
        if( targetMapping.TargetMappingType == PortfolioRelationMappingType.CustomProperty )
        {
          // Custom property targets live in the caller's scoped bag, not the session bag.
          pbag = _options.ScopedPropertyBag;
        }
        else
        {
          // Default to checking session bag. It's either a hard-coded type (we know what that is above)) or a session key.
          pbag = _bagProvider.GetSessionPropertyBag( session );
        }

        // Starts empty so a missing bag entry, or one with no numeric values, yields an empty
        // result rather than an error.
        List<long>? mappedIds = new List<long>();
        if( pbag is not null && pbag.TryGetValue( targetMapping.TargetMappingValue, out object mId ) && mId != null )
        {
          IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );

          // We don't know whether this is an array or not, however we have to check to make sure we contain good values
          // If it is a flat number, then we verify that, otherwise we will just treat it as a one-dimension array to keep
          // this code consistent.
          if( mId.GetType().IsArray )
          {
            // Elements are checked one by one so that one bad entry is logged and skipped instead
            // of failing the whole lookup.
            foreach( object? singleId in (Array)mId )
            {
              if( WorkflowUtils.TryChangeToType( singleId, out long id ) )
              {
                mappedIds.Add( id );
              }
              else // Log if not a number
              {
                trace.Write( "Workflow property bag contains non-numeric value '{0}' in entry '{1} which is invalid for document ID", singleId.ToString(), targetMapping.TargetMappingValue );
              }
            }
          }
          else
          {
            if( WorkflowUtils.TryChangeToType( mId, out long id ) )
            {
              mappedIds.Add( id );
            }
            else // Log if not a number
            {
              trace.Write( "Workflow property bag contains non-numeric value '{0}' in entry '{1} which is invalid for document ID", mId.ToString(), targetMapping.TargetMappingValue );
            }
          }
        }

        WorkviewDocumentWorkItemResults results = new( session );
        foreach( long docId in mappedIds )
        {
          // Ids that resolve to no document, or to a deleted one, are dropped silently, so the
          // result can be shorter than mappedIds.
          Meldanix.Core.Document? doc = Meldanix.Core.Document.FromID( session, docId );
          if( doc is not null && !doc.IsDeleted )
          {
            results.AddResultItem( doc );
          }
        }

        return results;
      }
      else
      {
        // Every relation type other than a document link is resolved through the case-management
        // proxy using the primary item.
        List<IWorkItem> collection = WorkviewProxy.GetWorkItemCollectionForWorkflow( session, primary, _workviewInfo );

        return new WorkviewDocumentWorkItemResults( session, collection );
      }
    }
    #endregion Private Methods
  }
}
